/*
 * Extends user content with a user's relationships, a virtualised collection of user search
 * results, the search term and user type, add and delete commands, and loading, search-enabled and
 * search-cancelled flags.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.Virtualisation;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IUserRelationshipsViewModel : IUserContentViewModel
    {
        ObservableCollection<User> Relationships { get; }
        IUserCollection UserSearchResults { get; }
        int UserType { get; }
        string UserSearchValue { get; set; }

        ICommand DeleteCommand { get; }
        ICommand AddCommand { get; }

        bool IsLoading { get; }

        bool UserSearchEnabled { get; set; }

        bool UserSearchCancelled { get; set; }
    }
}
