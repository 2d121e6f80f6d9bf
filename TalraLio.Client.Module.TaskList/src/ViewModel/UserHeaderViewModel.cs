/*
 * Shows the current user in the header. When the user view model is Searchable, User returns a
 * secretary search field so another user can be picked; otherwise it returns the display name.
 * Picking a result re-initialises the user view model. Its UserChanged and PropertyChanged events
 * are relayed as notifications for User, DepartmentName and Searchable. Search is turned off after
 * an offline error and turned back on when the session reports Online.
 */
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using Properties;
    using Microsoft.Practices.Prism.Mvvm;
    using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

    using Client.API;
    using Common.Infrastructure.Interaction;
    using Client.API.Comms.Session;
    using Client.Forms.Interfaces;
    using System.Diagnostics.CodeAnalysis;
    using Client.Infrastructure.Helpers;

    using ErrorCode = TalraLio.Core.ErrorCode;

    public class UserHeaderViewModel : BindableBase, IUserHeaderViewModel, INotifyPropertyChanged
    {

        readonly IUserViewModel _userViewModel;
        readonly ISecretarySearchFactory _secretarySearchFactory;
        /// <summary>
        /// Created on the first read of User while Searchable, then kept and reused on later reads.
        /// </summary>
        IUserFormField _secretarySearch;
        bool _userSearchEnabled;
        readonly INotificationDispatcher _notificationDispatcher;

        public UserHeaderViewModel(
            IUserViewModel userViewModel,
            ISecretarySearchFactory secretarySearchFactory,
            ISession session,
            INotificationDispatcher notificationDispatcher)
        {
            if (userViewModel == null)
                throw new ArgumentNullException("userViewModel");
            if (secretarySearchFactory == null)
                throw new ArgumentNullException("secretarySearchFactory");
            if (session == null)
                throw new ArgumentNullException("session");
            if (notificationDispatcher == null)
                throw new ArgumentNullException("notificationDispatcher");

            _userViewModel = userViewModel;
            _secretarySearchFactory = secretarySearchFactory;
            _userViewModel.UserChanged += OnUserChanged;
            _userViewModel.PropertyChanged += OnPropertyChanged;

            // Starts enabled; only an offline search error clears it, and only an Online status
            // sets it again.
            _userSearchEnabled = true;
            session.ConnectionStatusChanged += OnConnectionStatusChanged;
            _notificationDispatcher = notificationDispatcher;
        }

        public object User
        {
            get
            {
                if (Searchable)
                {
                    if (_secretarySearch == null)
                    {
                        // The field starts with the current display name, and its callbacks are
                        // attached once, right after creation.
                        _secretarySearch = _secretarySearchFactory.CreateSecretarySearchField();
                        _secretarySearch.CurrentValue = _userViewModel.DisplayName;
                        _secretarySearch.SearchUpdated = OnAuthorSearchUpdated;
                        _secretarySearch.PropertyChanged += OnSearchPropertyChanged;
                        _secretarySearch.SearchViewModel.Error += OnSearchViewModelError;
                    }

                    return _secretarySearch;
                }

                return _userViewModel.DisplayName;
            }
        }

        public string DepartmentName
        {
            get { return _userViewModel?.DepartmentName; }
        }

        public bool Searchable
        {
            get { return _userViewModel.Searchable; }
        }

        public bool UserSearchEnabled
        {
            get { return _userSearchEnabled; }
            private set
            {
                if (_userSearchEnabled != value)
                {
                    _userSearchEnabled = value;
                    OnPropertyChanged(() => UserSearchEnabled);
                }
            }
        }

        void OnSearchPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SearchVisibility")
            {
                // When the search list is hidden while the field is unfocused, any leftover text
                // differing from the display name is replaced by that name.
                if (_secretarySearch.SearchVisibility != Visibility.Visible && _secretarySearch.CurrentValue != _userViewModel.DisplayName && !_secretarySearch.IsFocused)
                {
                    _secretarySearch.CurrentValue = _userViewModel.DisplayName;
                }
            }
            else if (e.PropertyName == "IsFocused")
            {
                // Losing focus likewise restores the current display name if the text has drifted
                // from it.
                if (!_secretarySearch.IsFocused && _secretarySearch.CurrentValue != _userViewModel.DisplayName)
                {
                    _secretarySearch.CurrentValue = _userViewModel.DisplayName;
                }
            }
        }

        void OnUserChanged()
        {
            // Keeps an existing search field's text in line with the new user; the User and
            // DepartmentName notifications are raised either way.
            if (Searchable && _secretarySearch != null && !(_secretarySearch.CurrentValue.Equals(_userViewModel.DisplayName)))
                _secretarySearch.CurrentValue = _userViewModel.DisplayName;

            OnPropertyChanged("User");
            OnPropertyChanged("DepartmentName");
        }

        void OnAuthorSearchUpdated(object sender, Common.Infrastructure.FormFieldOptions.FormFieldOption selectedItem)
        {
            // A direct cast, so the selected option must be a UserSearchFieldOption; a failed cast
            // throws outside the try.
            var item = (Common.Infrastructure.FormFieldOptions.UserSearchFieldOption)selectedItem;
            try
            {
                // Only ClientException is caught. It becomes a warning with the offline text for
                // GE_OFFLINE and the not-found text for any other code.
                _userViewModel.Initialise(item.Id, Searchable);
            }
            catch (Common.Infrastructure.ClientException ex)
            {
                _notificationDispatcher.SendWarningNotification(Resources.TalraLioHub, Resources.EditUserSearchFailed,
                    ex.ErrorCode == ErrorCode.GE_OFFLINE ? Resources.EditUserSearchOffline : Resources.EditUserNotFound, null);
            }
        }

        /// <summary>
        /// Handles the user view model's PropertyChanged. A Searchable change also re-notifies
        /// User, because that flag decides whether User is a search field or a plain name.
        /// </summary>
        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Searchable")
            {
                OnPropertyChanged("Searchable");
                OnPropertyChanged("User");
                return;
            }

            if (e.PropertyName == "DepartmentName")
            {
                OnPropertyChanged("DepartmentName");
            }
        }

        void OnSearchViewModelError(ErrorCode errorCode)
        {
            // Only the offline code is acted on; any other error code is ignored here.
            if (errorCode == ErrorCode.GE_OFFLINE)
            {
                UserSearchEnabled = false;
                _notificationDispatcher.SendWarningNotification(Resources.TalraLioHub, Resources.EditUserSearchFailed, Resources.EditUserSearchOffline, null);
            }
        }

        void OnConnectionStatusChanged(object sender, ConnectionStatusChangedArgs args)
        {
            // Only an Online status re-enables search; other statuses leave the current state
            // unchanged.
            if (args.ConnectionStatus == ConnectionStatus.Online)
                UserSearchEnabled = true;
        }
    }
}
