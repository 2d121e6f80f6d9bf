/*
 * Contract for moving focus onto a specified form field.
 */
namespace TalraLio.Client.Forms.Interfaces
{
    public interface IFieldFocuser
    {
        void FocusField(IFormField fieldToFocus);
    }
}
