/*
 * Builds a folder view model attached to a given parent tree item, and also clears selection.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.ViewModel;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public interface ITreeViewItemViewModelFactory
    {
        IFolderViewModel CreateForFolder(Folder folder, ITreeViewItemViewModel parent);

        void ClearSelected();
    }
}
