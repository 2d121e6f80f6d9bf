/*
 * A change-notifying user header: the user as an object, the department name, and two search
 * flags.
 */
using System.ComponentModel;

namespace TalraLio.Client.Module.TaskList.ViewModel
{
    public interface IUserHeaderViewModel : INotifyPropertyChanged
    {
        object User { get; }

        string DepartmentName { get; }

        bool Searchable { get; }

        bool UserSearchEnabled { get; }
    }
}
