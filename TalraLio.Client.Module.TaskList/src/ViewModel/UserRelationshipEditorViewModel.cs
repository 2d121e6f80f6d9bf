/*
 * Loads a user into the shared user view model and then opens an edit-user popup, while tracking
 * the connection status to enable or disable the two commands that do this. Each command passes an
 * optional user id to one common method. That method initialises the user view model under a wait
 * cursor and then raises the popup request. A ClientException during loading becomes an error
 * notification whose caption and message depend on the error code. Connection status events set
 * IsOnline, which refreshes both commands' CanExecute on the dispatcher.
 */
namespace TalraLio.Client.Module.TaskList.ViewModel
{
    using System;
    using System.Windows.Input;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;

    using Client.API;
    using Client.Common;
    using Client.Common.Infrastructure;
    using Client.Common.Infrastructure.Helpers;
    using Client.Common.Infrastructure.Interaction;
    using Client.Common.Infrastructure.Interfaces;
    using Client.Common.Infrastructure.Presentation;
    using Client.API.Comms.Session;
    using Client.Module.TaskList.View;

    using Properties;
    using Microsoft.Practices.Prism.Mvvm;
    using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
    using Microsoft.Practices.Prism.PubSubEvents;

    using ErrorCode = TalraLio.Core.ErrorCode;

    /// <summary>
    /// Opens the edit-user popup for a given user; both commands are enabled only while online.
    /// </summary>
    public class UserRelationshipEditorViewModel : BindableBase, IUserRelationshipEditorViewModel, INotifyPropertyChanged
    {
        readonly INotificationDispatcher _notificationDispatcher;
        readonly IUserViewModel _userViewModel;
        readonly ICursorManager _cursorManager;
        readonly ICurrentUserManager _currentUserManager;
        readonly IApplicationDispatcherWrapper _dispatcher;
        ICommand _worksForCommand;
        ICommand _worksForSearchableCommand;
        bool _isOnline;
        InteractionRequest<INotification> _editUserPopupRequest;

        /// <summary>
        /// Arguments are stored without null checks, and session is read at once, so it must not be
        /// null.
        /// </summary>
        public UserRelationshipEditorViewModel(ISession session, ICurrentUserManager currentUserManager, INotificationDispatcher notificationDispatcher, IUserViewModel userViewModel, ICursorManager cursorManager, IUserShell editUserShell, IApplicationDispatcherWrapper dispatcher)
        {
            _currentUserManager = currentUserManager;
            _notificationDispatcher = notificationDispatcher;
            _userViewModel = userViewModel;
            _cursorManager = cursorManager;
            EditUserShell = editUserShell;
            _dispatcher = dispatcher;

            // Without session info the editor starts offline until the first connection status
            // event.
            if (session.SessionInfo != null)
                _isOnline = session.SessionInfo.State == Client.API.Comms.Session.States.State.Online;
            // Nothing here detaches this handler, so every later status change of this session
            // reaches IsOnline.
            session.ConnectionStatusChanged += OnConnectionStatusChanged;
        }

        /// <summary>
        /// Only stored and exposed here; this class does not call it.
        /// </summary>
        public IUserShell EditUserShell { get; }

        public ICommand EditUserCommand
        {
            // The command is cached so RaiseCanExecuteChanged reaches the same instance the view
            // bound to.
            get { return _worksForCommand ?? (_worksForCommand = new DelegateCommand<Guid?>(OpensWorksForView, x => IsOnline)); }
        }

        public ICommand SearchableEditUserCommand
        {
            // Cached like EditUserCommand. This variant passes true for searchable and accepts a
            // null id.
            get { return _worksForSearchableCommand ?? (_worksForSearchableCommand = new DelegateCommand<Guid?>(OpensWorksForViewSearchable, x => IsOnline)); }
        }

        public bool IsOnline
        {
            get { return _isOnline; }
            set
            {
                // Setting the current value again does nothing, so repeated Online events raise no
                // extra notifications.
                if (_isOnline != value)
                {
                    _isOnline = value;

                    // Connection events may come from a non-UI thread, so command state and
                    // IsOnline are raised through the dispatcher.
                    _dispatcher.Invoke(OnEditUserCommandsCanChange);
                }
            }
        }

        /// <summary>
        /// The casts rely on both getters creating DelegateCommand&lt;Guid?&gt;. Reading the
        /// getters here also creates either command if the view has not bound it yet.
        /// </summary>
        void OnEditUserCommandsCanChange()
        {
            ((DelegateCommand<Guid?>)EditUserCommand).RaiseCanExecuteChanged();
            OnPropertyChanged("IsOnline");
            ((DelegateCommand<Guid?>)SearchableEditUserCommand).RaiseCanExecuteChanged();
        }

        void OpensWorksForViewSearchable(Guid? userId)
        {
            // A null id means the current user.
            if (!userId.HasValue)
                userId = _currentUserManager.CurrentUser.UserGuid;

            OpensWorksForViewBase(userId.Value, true);
        }

        void OpensWorksForView(Guid? userId)
        {
            // Unlike the searchable variant, a null id throws InvalidOperationException here, not
            // a ClientException, so it is not caught below.
            OpensWorksForViewBase(userId.Value);
        }

        /// <summary>
        /// The searchable flag is handed to Initialise unchanged. EditUserCommand arrives here with
        /// false and SearchableEditUserCommand with true.
        /// </summary>
        void OpensWorksForViewBase(Guid userId, bool searchable = false)
        {
            try
            {
                // The popup is raised only after Initialise succeeds; a ClientException skips it
                // and shows an error notification instead.
                using (_cursorManager.ShowWaitCursor())
                    _userViewModel.Initialise(userId, searchable);

                EditUserPopupRequest.Raise(new Notification { Title = Resources.EditUserTitle });
            }
            catch (ClientException clientException)
            {
                string caption;
                string message;

                // Each listed code picks a matching caption and message pair. For example,
                // SRC_USER_NOT_FOUND shows the not-found pair, and any unlisted code falls to the
                // general error pair.
                switch (clientException.ErrorCode)
                {
                    case ErrorCode.GE_OFFLINE:
                        caption = Resources.OfflineCaption;
                        message = Resources.EditUserOffline;
                        break;
                    case ErrorCode.SRC_USER_NOT_FOUND:
                        caption = Resources.EditUserNotFoundCaption;
                        message = Resources.EditUserNotFound;
                        break;
                    case ErrorCode.SRC_USER_ROLE_CHANGE:
                        caption = Resources.EditUserRoleChangeCaption;
                        message = Resources.EditUserRoleChange;
                        break;
                    default:
                        caption = Resources.EditUserGeneralCaption;
                        message = Resources.EditUserGeneralError;
                        break;
                }

                _notificationDispatcher.SendErrorNotification(Resources.TalraLioHub, caption, message);
            }
        }

        public InteractionRequest<INotification> EditUserPopupRequest
        {
            // Created once on first read, so the view's trigger and Raise share the same request
            // instance.
            get { return _editUserPopupRequest ?? (_editUserPopupRequest = new InteractionRequest<INotification>()); }
        }

        void OnConnectionStatusChanged(object sender, ConnectionStatusChangedArgs args)
        {
            // Any status other than Online counts as offline and disables both commands.
            IsOnline = args.ConnectionStatus == ConnectionStatus.Online;
        }
    }
}
