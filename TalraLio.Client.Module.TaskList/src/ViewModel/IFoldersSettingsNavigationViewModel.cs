/*
 * Folder settings navigation: opening the first page, a selected flag and its command, and
 * visibility.
 */
using System.Windows.Input;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IFoldersSettingsNavigationViewModel
    {
        void NavigateToFirstPage();
        bool IsFoldersSelected { get; set; }
        ICommand FoldersNavigationCommand { get; }

        bool IsVisible { get; }
    }
}
