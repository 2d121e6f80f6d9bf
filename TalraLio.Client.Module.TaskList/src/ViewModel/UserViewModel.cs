/*
 * Holds the user being edited and exposes its fields to the edit screens. Initialise fetches the
 * user through the session's user service, records the ids of its current relationships, sets
 * Searchable and raises change notifications; the Relationships notification is what makes the
 * relationships view reload. Editors then change the Relationships list in place, and SaveChanges
 * sends the user along with the recorded initial ids. Before Initialise, the user-backed
 * properties return null, zero or Guid.Empty, and the setters do nothing.
 */
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TalraLio.Client.API;
    using TalraLio.Client.API.Comms.Session;
    using TalraLio.Client.API.Model;
    using TalraLio.Client.API.Services.Interfaces;
    using TalraLio.Client.Common.Infrastructure;
    using TalraLio.Client.Common.Infrastructure.Helpers;
    using Microsoft.Practices.Prism.Mvvm;
    using System.Threading.Tasks;
    using Task = System.Threading.Tasks.Task;

    public class UserViewModel : BindableBase, IUserViewModel
    {
        private User _user;
        private readonly ISession _session;
        private IUserService _userService;
        private readonly ICursorManager _cursorManager;
        private bool _searchable;
        /// <summary>
        /// Snapshot of the related user ids taken at load and sent with the user on save. Later
        /// edits to Relationships do not change it.
        /// </summary>
        private Guid[] _initialRelatedUserIds;

        public event Action UserChanged;
        public event Action SearchableChanged;

        public UserViewModel(ISession session, ICursorManager cursorManager)
        {
            _session = session;
            _cursorManager = cursorManager;
        }

        public bool Searchable
        {
            get
            {
                return _searchable;
            }
            set
            {
                _searchable = value;
                OnPropertyChanged(nameof(Searchable));
                // The event lets listeners follow the flag without handling property changes, as
                // the navigation view model does. It fires even when the value is unchanged.
                SearchableChanged?.Invoke();
            }
        }

        public string DisplayName => _user?.DisplayName;

        public string DepartmentName => _user?.DepartmentName;

        public int UserType => _user?.Type ?? 0;

        public Guid Id => _user?.UserGuid ?? Guid.Empty;

        /// <summary>
        /// Returns the user's own list, so any change made through it alters the user object
        /// directly.
        /// </summary>
        public IList<UserRelationship> Relationships => _user?.Relationships;

        public string Timezone
        {
            get => _user?.Timezone;
            set
            {
                if (_user != null)
                {
                    _user.Timezone = value;
                }
            }
        }

        public UserShift Shift
        {
            get => _user?.ShiftHours;
            set
            {
                if (_user != null)
                {
                    _user.ShiftHours = value;
                }
            }
        }

        public void Initialise(Guid userId, bool searchable)
        {
            try
            {
                // Runs the async fetch on a thread-pool thread and blocks until it finishes. An
                // API failure is raised as a ClientException with the same error code.
                _user = Task.Run(async () => await UserService.GetUserByIdAsync(userId)).GetAwaiter().GetResult();
            }
            catch (ApiException error)
            {
                throw new ClientException(error.ErrorCode);
            }

            _initialRelatedUserIds = _user.Relationships.Select(x => x.UserId).ToArray();
            Searchable = searchable;
            // The notifications come after _user is replaced, so bindings read the new user's
            // values.
            OnPropertyChanged(nameof(DisplayName));
            OnPropertyChanged(nameof(DepartmentName));
            OnPropertyChanged(nameof(UserType));
            OnPropertyChanged(nameof(Relationships));
            UserChanged?.Invoke();
        }

        public void SaveChanges()
        {
            try
            {
                // The wait cursor is shown for the whole blocking update, and the using block
                // removes it even when the call throws.
                using (_cursorManager.ShowWaitCursor())
                {
                    Task.Run(async () => await UserService.UpdateRelationshipsAsync(_user, _initialRelatedUserIds)).GetAwaiter().GetResult();
                }
            }
            catch (ApiException error)
            {
                throw new ClientException(error.ErrorCode);
            }
        }

        /// <summary>
        /// The service is looked up from the session on first use and then cached.
        /// </summary>
        private IUserService UserService => _userService ?? (_userService = _session.GetService<IUserService>());
    }
}
