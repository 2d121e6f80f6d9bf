/*
 * Edits the set of users related to the user held by the shared user view model. It pairs a
 * locally edited Relationships list with a virtualised search-results collection. Initialise
 * clears the list, loads the related users on the supplied task scheduler and restarts the search,
 * and it runs again whenever the user view model reports new Relationships. Adding and deleting
 * change the list, re-filter the search provider so that related users and the user itself are
 * excluded, and set Modified. Modified drives the globally registered save command and blocks
 * closing. Saving copies the list back into the user view model.
 */
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Data;
    using System.Windows.Input;
    using TalraLio.Client.API;
    using TalraLio.Client.API.Comms.Session;
    using TalraLio.Client.API.Model;
    using TalraLio.Client.API.Services.Interfaces;
    using TalraLio.Client.Common.Infrastructure;
    using TalraLio.Client.Common.Infrastructure.Interaction;
    using TalraLio.Client.Common.Infrastructure.Virtualisation;
    using TalraLio.Client.Infrastructure;
    using TalraLio.Client.Infrastructure.Commands;
    using TalraLio.Client.Infrastructure.Events;
    using TalraLio.Client.Module.TaskList.Properties;
    using TalraLio.Client.Module.TaskList.Virtualisation;
    using TalraLio.Core;
    using TalraLio.NetCommon;
    using DevExpress.Mvvm.Native;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Mvvm;
    using Microsoft.Practices.Prism.PubSubEvents;

    public class UserRelationshipsViewModel : BindableBase, IUserRelationshipsViewModel
    {
        /// <summary>
        /// Search term used when the search over all users is started or restarted.
        /// </summary>
        public const string SearchTermAllUsers = " ";

        private readonly IUserViewModel _userViewModel;
        private readonly IUserService _userService;
        private readonly IUserProvider _itemsProvider;
        /// <summary>
        /// Guards Relationships and _loadTask, which the UI thread and the background load both
        /// use.
        /// </summary>
        private readonly object _lock = new object();
        private readonly INotificationDispatcher _notificationDispatcher;
        /// <summary>
        /// Scheduler on which LoadRelationships runs.
        /// </summary>
        private readonly System.Threading.Tasks.TaskScheduler _taskScheduler;

        private bool _modified;
        private bool _isloading;
        private bool _userSearchEnabled;
        private System.Threading.Tasks.Task _loadTask;
        private ICommand _deleteCommand;
        private ICommand _addCommand;
        private ICommand _saveCommand;
        private ICommand _closeCommand;
        private string _userSearchValue = string.Empty;

        public UserRelationshipsViewModel(IUserViewModel userViewModel, ISession session, IUserCollection userSearchResults, System.Threading.Tasks.TaskScheduler taskScheduler, IEventAggregator eventAggregator, INotificationDispatcher notificationDispatcher)
        {
            _userViewModel = userViewModel;
            _userService = session.GetService<IUserService>();
            _notificationDispatcher = notificationDispatcher;
            _taskScheduler = taskScheduler;
            _userSearchEnabled = true;

            _userViewModel.PropertyChanged += UserRelationshipsViewModel_PropertyChanged;

            UserSearchResults = userSearchResults;
            UserSearchResults.Error += OnError;
            UserSearchResults.CountChanged += OnCountChanged;

            // Filtering is done through IUserProvider, so any other provider type is rejected.
            _itemsProvider = userSearchResults.ItemsProvider as IUserProvider;
            if (_itemsProvider == null)
            {
                throw new ArgumentException(nameof(userSearchResults));
            }

            // The first filter limits the search by user type, chosen from the edited user's type
            // flags.
            _itemsProvider.ApplyFilter(GetSearchType());

            session.ConnectionStatusChanged += OnConnectionStatusChanged;

            Relationships = new ObservableCollection<User>();
            // WPF bindings can read Relationships while the background load adds to it, provided
            // that writers hold _lock.
            BindingOperations.EnableCollectionSynchronization(Relationships, _lock);

            // Registers the save and close commands with the global edit-user commands and keeps
            // save inactive until the first edit.
            ConfigureGlobalCommands();
            eventAggregator.GetEvent<UserUpdateResultEvent>().Subscribe(OnUserUpdateResult);
            Initialise();
        }

        private void UserRelationshipsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof gives "Relationships", the name UserViewModel raises after loading a user, so
            // a reload resets this view.
            if (nameof(_userViewModel.Relationships) == e.PropertyName)
            {
                Initialise();
            }
        }

        private void Initialise()
        {
            // The field is set directly rather than through the property, so no save-state
            // notifications are raised during the reset.
            _modified = false;
            lock (_lock)
            {
                // Once _loadTask is cleared, a load that is still running stops at its next item
                // because it no longer matches the current task.
                _loadTask = null;
                Relationships.Clear();
            }

            if (_userViewModel.Relationships.Any())
            {
                IsLoading = true;

                // The task is created and stored in _loadTask under the lock before it starts, so
                // its Id is already recorded when LoadRelationships checks it.
                var loadRelationshipsTask = new System.Threading.Tasks.Task(LoadRelationships);
                lock (_lock)
                {
                    _loadTask = loadRelationshipsTask;
                }
                
                loadRelationshipsTask.Start(_taskScheduler);
            }

            // This runs even when there are no relationships, so every reinitialisation restarts
            // the search.
            BeginUserSearch(SearchTermAllUsers);
        }

        public ObservableCollection<User> Relationships { get; }

        public IUserCollection UserSearchResults { get; }

        public ICommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    _addCommand = new DelegateCommand<User>(OnAddRelationship);
                }

                return _addCommand;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new DelegateCommand<Guid?>(OnDeleteRelationship);
                }

                return _deleteCommand;
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(OnSave, CanSave);
                }

                return _saveCommand;
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return _closeCommand ?? (_closeCommand = new DelegateCommand<CancelEventArgs>(OnClose));
            }
        }

        /// <summary>
        /// While this is true, typing still updates UserSearchValue but does not re-filter.
        /// </summary>
        public bool UserSearchCancelled { get; set; }

        public string UserSearchValue
        {
            get { return _userSearchValue; }
            set
            {
                // Null and unchanged values are ignored. The comparison is ordinal, so "Smith" and
                // "smith" count as a change.
                if (value == null || _userSearchValue.Equals(value))
                {
                    return;
                }

                _userSearchValue = value;

                OnPropertyChanged(() => UserSearchValue);

                if (!UserSearchCancelled)
                {
                    _itemsProvider.ApplyFilter(_userSearchValue);
                }
            }
        }

        public bool UserSearchEnabled
        {
            get { return _userSearchEnabled; }
            set
            {
                if (_userSearchEnabled != value)
                {
                    // The current search text is reapplied only when search goes from disabled to
                    // enabled, so the results catch up with anything typed in the meantime.
                    // Disabling search leaves the filter alone.
                    if (!_userSearchEnabled)
                    {
                        _itemsProvider.ApplyFilter(_userSearchValue);
                    }

                    _userSearchEnabled = value;
                    OnPropertyChanged(() => UserSearchEnabled);
                }
            }
        }

        public int UserType => _userViewModel.UserType;

        public bool Modified
        {
            get { return _modified; }
            set
            {
                if (_modified != value)
                {
                    _modified = value;

                    // IsActive is only ever turned on here. After the first edit the command stays
                    // active even when Modified goes back to false.
                    if (_saveCommand != null)
                    {
                        var command = (DelegateCommand)_saveCommand;
                        command.IsActive = command.IsActive || _modified;
                        command.RaiseCanExecuteChanged();
                    }

                    OnPropertyChanged(() => Modified);
                }
            }
        }

        public bool IsLoading
        {
            get
            {
                return _isloading;
            }

            // Notifies even when the value is unchanged.
            set
            {
                _isloading = value;
                OnPropertyChanged(() => IsLoading);
            }
        }

        private void LoadRelationships()
        {
            // disable search while we initialise
            UserSearchEnabled = false;

            // The ids come from the saved relationships on the user view model, not from the local
            // list.
            var userIds = _userViewModel
                .Relationships
                .Select(u => u.UserId);

            // Sorted by last name and then first name, so "Adams, Zoe" comes before "Baker, Amy".
            var users = _userService
                .GetUsers(userIds)
                .OrderBy(u => u.LastName)
                    .ThenBy(f => f.FirstName);

            foreach (var user in users)
            {
                lock (_lock)
                {
                    // Task.CurrentId is the id of this load's own task. If Initialise has since
                    // cleared or replaced _loadTask, the loop stops and the newer load fills the
                    // list.
                    if (_loadTask == null || System.Threading.Tasks.Task.CurrentId != _loadTask.Id)
                    {
                        break;
                    }

                    Relationships.Add(user);
                }
            }

            // These lines run even when the loop stopped early, so a superseded load can still
            // turn loading off and search back on.
            IsLoading = false;

            // allow user to search now
            UserSearchEnabled = true;
        }

        private void OnAddRelationship(User user)
        {
            // Null users and users whose UserGuid is already in the list are ignored, which keeps
            // the list free of duplicates.
            if (user != null && Relationships.All(r => r.UserGuid != user.UserGuid))
            {
                // New relationships are placed at the top of the list.
                Relationships.Insert(0, user);
                // The filter excludes every related user plus the edited user, so neither can be
                // offered in search again.
                _itemsProvider.ApplyFilter(Relationships.Select(r => r.UserGuid).Union(new[] { _userViewModel.Id }));
                UserSearchResults.Remove(user);
                Modified = true;
            }
        }

        private void OnDeleteRelationship(Guid? userId)
        {
            // A null id or an id not in the list returns without any change.
            if (userId == null || Relationships.SingleOrDefault(u => u.UserGuid == userId.Value) == null)
            {
                return;
            }

            Relationships.Remove(Relationships.SingleOrDefault(u => u.UserGuid == userId.Value));
            // Re-filtering allows the removed user to appear in search again.
            _itemsProvider.ApplyFilter(Relationships.Select(r => r.UserGuid).Union(new[] { _userViewModel.Id }));
            Modified = true;
            UserSearchResults.IncrementCountDelta();
        }

        private void OnSave()
        {
            // The saved list is replaced in full by the local list, in local order. Only the user
            // view model's list changes here; no service call is made.
            _userViewModel.Relationships.Clear();

            Relationships.ForEach(r => _userViewModel.Relationships.Add(new UserRelationship { UserId = r.UserGuid }));

            // Clearing Modified disables save and allows the screen to close.
            Modified = false;
        }

        private void OnUserUpdateResult(UserUpdateResultEventArgs args)
        {
            // A failed update marks the edits as unsaved again, so save is re-enabled and closing
            // stays blocked.
            if (args.ErrorCode != ErrorCode.Success)
            {
                Modified = true;
            }
        }

        private bool CanSave()
        {
            return _modified;
        }

        private void OnClose(CancelEventArgs e)
        {
            if (_modified)
            {
                // Closing is vetoed while there are unsaved edits.
                e.Cancel = true;
            }
        }

        private TalraLioUserType GetSearchType()
        {
            // Tests the Employee bit of the user type flags. A user with that flag can be related
            // to users of any type; any other user is limited to employees.
            if ((_userViewModel.UserType & (int)TalraLioUserType.Employee) != 0)
            {
                return TalraLioUserType.Any;
            }

            return TalraLioUserType.Employee;
        }

        private void ConfigureGlobalCommands()
        {
            // Reading SaveCommand here creates _saveCommand, which the cast below depends on.
            GlobalEditUserCommands.SaveCommand.RegisterCommand(SaveCommand);
            GlobalEditUserCommands.CloseCommand.RegisterCommand(CloseCommand);
            ((DelegateCommand)_saveCommand).IsActive = false;
        }

        private void BeginUserSearch(string searchTerm)
        {
            // The search term and the exclusion list go through separate ApplyFilter overloads,
            // and both are applied before the results are cleared.
            _itemsProvider.ApplyFilter(searchTerm);
            _itemsProvider.ApplyFilter(FilterUserSearch());
            UserSearchResults.Clear();
        }

        /// <summary>
        /// Built from the saved relationships, whereas adding and deleting build the same exclusion
        /// from the local list.
        /// </summary>
        private IEnumerable<Guid> FilterUserSearch() => _userViewModel.Relationships.Select(r => r.UserId).Union(new[] { _userViewModel.Id });

        private void OnError(ErrorCode errorCode)
        {
            // Only offline errors are handled. Search stays disabled until the session reports
            // Online again.
            if (errorCode == ErrorCode.Offline)
            {
                UserSearchEnabled = false;
                _notificationDispatcher.SendWarningNotification(Resources.TalraLioHub, Resources.EditUserSearchFailed, Resources.EditUserSearchOffline);
            }
        }

        private void OnCountChanged(int count)
        {
            // The new count is not used; every change produces the same warning.
            _notificationDispatcher.SendWarningNotification(Resources.TalraLioHub, Resources.UserSearchResultsChangedCaption, Resources.UserSearchResultsChanged);
        }

        private void OnConnectionStatusChanged(object sender, ConnectionStatusChangedArgs args)
        {
            // Only the Online status re-enables search, which also reapplies the current search
            // text.
            if (args.ConnectionStatus == ConnectionStatus.Online)
            {
                UserSearchEnabled = true;
            }
        }
    }
}
