/*
 * Lets a component react when a form template is applied; the flag says whether the template is
 * blank.
 */
namespace TalraLio.Client.Forms.Interfaces
{
    public interface IFormTemplateAware
    {
        void ValidateOnFormTemplateApplied(bool isBlankFormTemplate);
    }
}
