/*
 * Extends user navigation with a command and a selected flag for the relationships page, a user
 * type, and a search switch.
 */
using System.Windows.Input;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IEditUserNavigationViewModel : IUserNavigationViewModel
    {
        ICommand UserRelationshipsNavigateCommand { get; }
        bool IsUserRelationshipsSelected { get; }
        int UserType { get; }
        bool UserSearchEnabled { get; }
    }
}
