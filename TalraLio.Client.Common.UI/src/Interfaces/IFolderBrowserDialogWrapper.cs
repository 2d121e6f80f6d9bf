/*
 * Abstracts a folder-selection prompt that takes a message and a new-folder option.
 */
namespace TalraLio.Client.Common.UI.Interfaces
{
    public interface IFolderBrowserDialogWrapper
    {
        string SelectFolder(string message, bool showNewFolder);
    }
}
