/*
 * Abstracts save-dialog prompts for choosing a folder or a file.
 */
namespace TalraLio.Client.Common.UI.Interfaces
{
    public interface ISaveFileDialogWrapper
    {
        string SelectFolder(string title, string displayedFileName);
        string SelectFile(string defaultFileName);
    }
}
