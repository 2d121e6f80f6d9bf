/*
 * Declares building content text from a title and an HTML body.
 */
namespace TalraLio.Module.Tasks.Helpers
{
    internal interface IEmailFileHelper
    {
        string BuildContent(string title, string bodyHtml);
    }
}
