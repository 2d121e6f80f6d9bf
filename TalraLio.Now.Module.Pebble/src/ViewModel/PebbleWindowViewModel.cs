/*
 * View model for the small pebble window. It follows the session's connection state to pick an
 * online or offline icon and to show a warning. It restores and saves the window's position, size,
 * visibility and always-on-top flag through the UI settings helper. It turns menu commands,
 * task-creation requests and file drops into event aggregator publications. The constructor hooks
 * the session events and registers the shutdown command with the global close proxy, but
 * Initialise must still be called before return-to-centre, login and settings-update events reach
 * this class. Positions are stored as the pebble's bottom-right corner in standard DPI and shown
 * as a top-left corner in screen units.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using States = TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.DataProtection;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Now.Infrastructure;
using TalraLio.Now.Infrastructure.Events;
using TalraLio.Now.Infrastructure.Helpers;
using TalraLio.Now.Module.Pebble.Helper;
using TalraLio.Now.Module.Pebble.Interfaces;
using TalraLio.Now.Module.Pebble.Properties;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;


namespace TalraLio.Now.Module.Pebble.ViewModel
{
    public class PebbleWindowViewModel : BindableBase, IPebbleWindowViewModel
    {
        private Visibility _windowState;
        private readonly IEventAggregator _eventAggregator;
        readonly IScreenCalculator _screenCalculator;
        readonly IThreadOptionProvider _threadOptionProvider;
        private readonly ICurrentUserManager _currentUserManager;
        private readonly ILocalCredentialStorage _localCredentialStorage;
        private readonly ISession _session;
        private ITaskService _taskService;
        readonly IUISettingsHelper _settingsHelper;
        readonly ITaskWindowStateService _taskWindowStateService;
        private ICommand _menuReturnToCentre;
        private ICommand _menuHideCommand;
        private ICommand _menuLogoutCommand;
        private ICommand _menuShutdownCommand;
        private ICommand _createNewTask;
        private ICommand _notifyCredentialsRejectedCommand;
        /// <summary>
        /// Starts hidden and is changed only through CurrentWarningVisibility.
        /// FireCreateNewTaskEvent reads it to decide whether a create request becomes a credentials
        /// prompt.
        /// </summary>
        private Visibility _warningState = Visibility.Hidden;
        private readonly IGlobalCloseCommandProxy _closeCommandProxy;
        private int _windowPositionX;
        private int _windowPositionY;
        /// <summary>
        /// Reason from the most recent ConnectionStatusChanged event. HandleWarningState reads it
        /// to choose which prompt or toast replaces task creation.
        /// </summary>
        private ConnectionStatusChangeReason _connectionStatusChangeReason;
        private ICommand _shutdownCommand;
        private bool _isLoggedIn;
        private string _iconPath;
        /// <summary>
        /// Backing store for WindowSize and IsAlwaysOnTop. RefreshSettings and
        /// RetrieveAndSetWindowsPosition replace the whole object, so those properties change value
        /// before their setters raise change notifications.
        /// </summary>
        private UISettings _uiSettings;
        private readonly string _alertImageSource =
            "pack://application:,,,/TalraLio.Client.Common.Infrastructure;component/Resources/Warning Icon_64.png";

        public PebbleWindowViewModel(ISession session, IEventAggregator eventAggregator, IScreenCalculator screenCalculator, 
            IThreadOptionProvider threadOptionProvider, ICurrentUserManager currentUserManager,
            ILocalCredentialStorage localCredentialStorage, IUISettingsHelper settingsHelper, 
            IGlobalCloseCommandProxy globalCloseCommandProxy, ITaskWindowStateService taskWindowStateService,
            ISettingsGlobalInteractionViewModel settingsGlobalInteractionViewModel)
        {
            _eventAggregator = eventAggregator;
            _screenCalculator = screenCalculator;
            _threadOptionProvider = threadOptionProvider;
            _currentUserManager = currentUserManager;
            _session = session;
            _localCredentialStorage = localCredentialStorage;
            // Runs in a fixed order: icon first, then warning visibility, then the stored reason.
            // A toast is raised at once only when authentication is required and the reason is
            // Unknown. Other reasons wait until the user tries to create a task, where
            // HandleWarningState deals with them.
            _session.ConnectionStatusChanged += (sender, args) =>
            {
                SetIsDisconnectedStatus(args.ConnectionStatus == ConnectionStatus.Disconnected);
                CurrentWarningVisibility = session.SessionInfo.State == States.State.RequireAuthentication
                    ? Visibility.Visible
                    : Visibility.Hidden;
                _connectionStatusChangeReason = args.Reason;

                if (session.SessionInfo.State == States.State.RequireAuthentication && _connectionStatusChangeReason ==
                    ConnectionStatusChangeReason.Unknown)
                {
                    _eventAggregator.GetEvent<ToastNotificationRequestEvent>().Publish(
                        RequireCredentialsNotificationHelper.GetRequireCredentialsNotificationEventArgs(eventAggregator,
                            GetUserName(), false));
                }
            };
            _session.StateChanged += SessionOnStateChanged;
            _settingsHelper = settingsHelper;
            _uiSettings = new UISettings();
            _taskWindowStateService = taskWindowStateService;
            SettingsGlobalInteractionViewModel = settingsGlobalInteractionViewModel;
            _closeCommandProxy = globalCloseCommandProxy;
            // Reading ShutdownCommand here creates the command instance. The global close command
            // then runs Shutdown directly, without the CanExecuteShutdown check that the menu path
            // makes.
            _closeCommandProxy.CloseCommand.RegisterCommand(ShutdownCommand);
        }

        public ICommand ShutdownCommand => _shutdownCommand ?? (_shutdownCommand = new DelegateCommand(Shutdown));

        /// <summary>
        /// IsDisconnected raises no change notification of its own. The visible effect comes from
        /// IconPath, which does notify.
        /// </summary>
        private void SetIsDisconnectedStatus(bool isDisconnected)
        {
            IsDisconnected = isDisconnected;
            IconPath = IsDisconnected
                ? Resources.OfflineIconRelativePath
                : Resources.OnlineIconRelativePath;
        }

        /// <summary>
        /// Only StatusCurrentAndCertified and UpdateCacheFromServer count as connected. Every other
        /// session state shows the offline icon.
        /// </summary>
        private void SessionOnStateChanged(States.State sessionState)
        {
            if (sessionState == States.State.StatusCurrentAndCertified || sessionState == States.State.UpdateCacheFromServer)
            {
                SetIsDisconnectedStatus(false);
            }
            else
            {
                SetIsDisconnectedStatus(true);
            }
        }

        public ISettingsGlobalInteractionViewModel SettingsGlobalInteractionViewModel { get; }

        public int WindowPositionX
        {
            get => _windowPositionX;
            set
            {
                _windowPositionX = value;
                OnPropertyChanged(() => WindowPositionX);
            }
        }

        public WindowSize WindowSize
        {
            get => _uiSettings.WindowSize;
            set
            {
                _uiSettings.WindowSize = value;
                OnPropertyChanged(() => WindowSize);
            }
        }

        public int WindowPositionY
        {
            get => _windowPositionY;
            set
            {
                _windowPositionY = value;
                OnPropertyChanged(() => WindowPositionY);
            }
        }

        // The pebble (Initialise) and the docking module (its regions, from the current screens) answer this event.
        public ICommand MenuReturnToCentreCommand =>
            _menuReturnToCentre ?? (_menuReturnToCentre = new DelegateCommand<ReturnToCenterEventArgs>(args => _eventAggregator.GetEvent<ReturnToCenterEvent>().Publish(args ?? new ReturnToCenterEventArgs())));
        public ICommand MenuLogoutCommand => _menuLogoutCommand ?? (_menuLogoutCommand = new DelegateCommand(ExecuteLogoutCommand));
        public ICommand MenuShutdownCommand => _menuShutdownCommand ?? (_menuShutdownCommand = new DelegateCommand(ExecuteShutdownCommand));

        /// <summary>
        /// Handlers registered on the close command see these args during CanExecute and may set
        /// Cancel. They also receive the callback to run later. The method returns true only when
        /// CanExecute succeeds and no handler cancelled.
        /// </summary>
        private bool CanExecuteShutdown(Action callback)
        {
            var args = new BeginShutdownEventArgs { CancelArgs = new CancelEventArgs(false), Callback = callback };
            return _closeCommandProxy.CloseCommand.CanExecute(args) && !args.CancelArgs.Cancel;
        }
        private void ExecuteShutdownCommand()
        {
            if (CanExecuteShutdown(Shutdown))
            {
                Shutdown();
            }
        }

        /// <summary>
        /// Window settings are saved before logging off, so the position and visibility survive the
        /// shutdown that ShutdownEvent starts.
        /// </summary>
        private void Shutdown()
        {
            SaveWindowSettings();
            _session.LogOff();
            _eventAggregator.GetEvent<ShutdownEvent>().Publish(new ShutdownEventArgs(null));
        }

        private void ExecuteLogoutCommand()
        {
            if (CanExecuteShutdown(LogoutAndRestart))
            {
                LogoutAndRestart();
            }
        }

        private void LogoutAndRestart()
        {
            //close current window, close connection, remove stored credentials & restart
            SaveWindowSettings();
            // Stored credentials are deleted before logging off and restarting, so the restarted
            // application has none to reuse.
            _localCredentialStorage.DeleteStoredUserCredentials();
            _session.LogOff();

            _closeCommandProxy.RestartCommand.Execute(null);

            _eventAggregator.GetEvent<LogoutEvent>().Publish(new LogoutEventArgs(this));
        }

        public ICommand MenuHideCommand => _menuHideCommand ?? (_menuHideCommand = new DelegateCommand(Minimize));

        private void Minimize()
        {
            _eventAggregator.GetEvent<WindowStateChangedEvent>().Publish(WindowState.Minimized);
        }

        /// <summary>
        /// The login and settings handlers run on the UI thread and keep a strong subscriber
        /// reference. The return-to-centre handler uses the aggregator's default options. The
        /// pebble starts hidden, logged out and showing the online icon.
        /// </summary>
        public void Initialise()
        {
            _eventAggregator.GetEvent<ReturnToCenterEvent>().Subscribe(ResetWindowPositionToCenter);
            _eventAggregator.GetEvent<LoggedInEvent>().Subscribe(OnLogIn, _threadOptionProvider.UserInterface, true);
            _eventAggregator.GetEvent<SettingsUpdatedEvent>().Subscribe(RefreshSettings, _threadOptionProvider.UserInterface, true);

            CurrentPebbleVisibility = Visibility.Hidden;
            IsLoggedIn = false;
            IconPath = Resources.OnlineIconRelativePath;
        }

        /// <summary>
        /// A null settings result leaves the current settings untouched. A stored Maximized flag
        /// maps to a visible pebble.
        /// </summary>
        private void RefreshSettings(SettingsUpdatedEventArgs args)
        {
            var uiSettings = _settingsHelper.GetUISettingsForWindow(PelriRo.WindowPositioning.NowPebble);

            if (uiSettings == null) return;
            _uiSettings = uiSettings;

            CurrentPebbleVisibility = _uiSettings.Maximized ? Visibility.Visible : Visibility.Hidden;
            WindowSize = _uiSettings.WindowSize;
            IsAlwaysOnTop = _uiSettings.AlwaysOnTop;
        }

        /// <summary>
        /// The position is restored before the await, so the window is placed even while the user
        /// lookup is pending. IsAuthorMode raises no change notification when set.
        /// </summary>
        private async void OnLogIn(LoggedInEventArgs e)
        {
            RetrieveAndSetWindowsPosition();
            IsLoggedIn = true;
            IsAuthorMode = await GetUserMode();
        }

        private void ResetWindowPositionToCenter(ReturnToCenterEventArgs args)
        {
            var updatedTopLeft = UpdateCentrePosition();
            WindowPositionX = updatedTopLeft.X;
            WindowPositionY = updatedTopLeft.Y;
        }

        /// <summary>
        /// The full pebble size, not half of it, is subtracted from the screen centre. This puts
        /// the pebble's bottom-right corner at the centre, the same anchor that SaveWindowSettings
        /// stores. Example: a converted centre of (960,540) and a pebble of 200×50 give a top-left
        /// of (760,490).
        /// </summary>
        private Point UpdateCentrePosition()
        {
            var pebbleSize = PebbleSize;
            var newCenter = _screenCalculator.CalculateCentreOfPrimaryScreen();
            newCenter = _screenCalculator.ConvertPositionFromStandardDpi(newCenter);
            newCenter.X -= pebbleSize.Width;
            newCenter.Y -= pebbleSize.Height;

            return newCenter;
        }

        /// <summary>
        /// Width comes from the size definition whose WindowSize matches the current one, and
        /// height is always 50. First throws InvalidOperationException if no definition matches.
        /// </summary>
        private Size PebbleSize
        {
            get { return new Size(PebbleSizes.PebbleSizeDefinitions.First(p => p.WindowSize == WindowSize).Size, 50); }
        }

        /// <summary>
        /// PebbleSize reads WindowSize from the settings just loaded, so the size subtracted
        /// matches the stored one. Example: a stored bottom-right of (1200,800) at unchanged DPI
        /// with a 200-wide pebble gives a top-left of (1000,750). If that rectangle is not in view,
        /// the right-centre default is used instead.
        /// </summary>
        private void RetrieveAndSetWindowsPosition()
        {
            _uiSettings = _settingsHelper.GetUISettingsForWindow(PelriRo.WindowPositioning.NowPebble);
            var wTopLeft = _screenCalculator.ConvertPositionFromStandardDpi(new Point(_uiSettings.WindowX, _uiSettings.WindowY));
            var windowDimensions = PebbleSize;
            wTopLeft.X -= windowDimensions.Width;
            wTopLeft.Y -= windowDimensions.Height;

            if (!_screenCalculator.IsWidgetInView(new Rectangle(wTopLeft, windowDimensions)))
            {
                wTopLeft = GetDefaultWindowPosition();
            }

            WindowPositionX = wTopLeft.X;
            WindowPositionY = wTopLeft.Y;
            CurrentPebbleVisibility = _uiSettings.Maximized ? Visibility.Visible : Visibility.Hidden;
            IsAlwaysOnTop = _uiSettings.AlwaysOnTop;
            WindowSize = _uiSettings.WindowSize;
        }

        private Point GetDefaultWindowPosition()
        {
            // The pebble's bottom-right corner is anchored to the right-centre of the primary
            // screen in the same way as the centre position.
            var defaultWindowCenterPosition = _screenCalculator.CalculateRightCentreOfPrimaryScreen();
            var windowDimensions = PebbleSize;
            defaultWindowCenterPosition.X -= windowDimensions.Width;
            defaultWindowCenterPosition.Y -= windowDimensions.Height;
            return defaultWindowCenterPosition;
        }

        /// <summary>
        /// The user's type is treated as flags. Any set AuthorMode bit makes the result true,
        /// whatever other bits are present.
        /// </summary>
        private async Task<bool> GetUserMode()
        {
            var service = _session.GetService<IUserService>();
            var user = await service.GetCurrentUserAsync();
            return ((UserType)user.Type & UserType.AuthorMode) != UserType.None;
        }

        /// <summary>
        /// This reverses the restore step: top-left plus size gives bottom-right, which is
        /// converted to standard DPI. Example: a top-left of (1000,750) with a 200×50 pebble stores
        /// (1200,800) at unchanged DPI. WindowSize and AlwaysOnTop already live in _uiSettings, so
        /// SaveAll persists them too.
        /// </summary>
        public void SaveWindowSettings()
        {
            var pebbleSize = PebbleSize;
            var bottomRight = new Point(WindowPositionX + pebbleSize.Width, WindowPositionY + pebbleSize.Height);
            var convertedPoint = _screenCalculator.ConvertPositionToStandardDpi(bottomRight);
            _uiSettings.WindowX = convertedPoint.X;
            _uiSettings.WindowY = convertedPoint.Y;
            _uiSettings.Maximized = CurrentPebbleVisibility == Visibility.Visible;
            _settingsHelper.SaveAll();
        }

        public Visibility CurrentPebbleVisibility
        {
            get => _windowState;
            set { _windowState = value; OnPropertyChanged(() => CurrentPebbleVisibility); }
        }

        /// <summary>
        /// Menu-driven creation always asks for an Instant task with no dropped content.
        /// </summary>
        public ICommand CreateNewTask => _createNewTask ?? (_createNewTask = new DelegateCommand(() =>
            FireCreateNewTaskEvent(new NewNowTaskEventArgs { TaskType = TaskType.Instant })));

        /// <summary>
        /// The command shows an error toast, as an alert at the bottom right, using the shared
        /// warning icon.
        /// </summary>
        public ICommand NotifyCredentialsRejectedCommand => _notifyCredentialsRejectedCommand ?? (_notifyCredentialsRejectedCommand = new DelegateCommand(() =>
        {
            var toastEvent = _eventAggregator.GetEvent<ToastNotificationRequestEvent>();
            var notification = new ToastNotificationRequestEventArgs(NotificationType.Error,
                Resources.CredentialsNotValidTitle, Resources.CredentialsNotValidMessage, _alertImageSource)
            {
                IsAlert = true, NotificationPosition = DevExpress.Mvvm.UI.NotificationPosition.BottomRight
            };
            toastEvent.Publish(notification);
        }));

        private string GetUserName()
        {
            // Returns an empty string when the session has no user info, so credential prompts and
            // toasts never receive null.
            return _session.SessionInfo.UserInfo?.UserName ?? string.Empty;
        }

        private void FireCreateNewTaskEvent(NewNowTaskEventArgs newTaskArgs)
        {
            // While the warning shows, the request and any dropped content it carries are not
            // used. Only the credential handling runs.
            if (_warningState == Visibility.Visible) // The window is in a warning state
            {
                HandleWarningState();
            }
            else
            {
                HandleTaskCreation(newTaskArgs);
            }
        }

        /// <summary>
        /// An authentication failure shows the rejected-credentials toast. An out-of-date password
        /// opens the credentials prompt marked as expired. Any other reason opens the prompt only
        /// if the session still requires authentication, and otherwise does nothing.
        /// </summary>
        private void HandleWarningState()
        {
            switch (_connectionStatusChangeReason)
            {
                case ConnectionStatusChangeReason.AuthenticationFailure:
                    NotifyCredentialsRejectedCommand.Execute(null);
                    break;
                case ConnectionStatusChangeReason.OutOfDatePassword:
                    _eventAggregator.GetEvent<EnterCredentialsEvent>().Publish(new EnterCredentialsEventArgs {PasswordExpired = true, UserName = GetUserName()});
                    break;
                default:
                    if(_session.SessionInfo.State == States.State.RequireAuthentication)
                    {
                        _eventAggregator.GetEvent<EnterCredentialsEvent>().Publish(new EnterCredentialsEventArgs{ UserName = GetUserName()});
                    }
                    break;
            }
        }

        private void HandleTaskCreation(NewNowTaskEventArgs newTaskArgs)
        {
            // Permission is checked first, so a user without it gets NoPermission even when
            // disconnected.
            if (_currentUserManager.UserCanCreateNowTasks)
            {
                // Author mode users may start a task while disconnected. Other users get a
                // NoConnection notification.
                if (IsDisconnected && !IsAuthorMode)
                {
                    _eventAggregator.GetEvent<NotificationEvent>()
                    .Publish(TaskErrorLookup.GetNotification(TaskError.NoConnection, "", null));
                }
                else if (!_taskWindowStateService.IsTaskOpen())
                {
                    _eventAggregator.GetEvent<NewTaskEvent>().Publish(newTaskArgs);
                }
                else
                {
                    // When a task window is already open, no second task is created. The open one
                    // is notified instead.
                    _taskWindowStateService.NotifyActiveTask();
                }
            }
            else
            {
                _eventAggregator.GetEvent<NotificationEvent>()
                .Publish(TaskErrorLookup.GetNotification(TaskError.NoPermission, "", null));
            }
        }

        public bool IsAlwaysOnTop
        {
            get => _uiSettings.AlwaysOnTop;
            set
            {
                _uiSettings.AlwaysOnTop = value;
                OnPropertyChanged(() => IsAlwaysOnTop);
            }
        }

        public bool IsLoggedIn
        {
            get => _isLoggedIn;
            set
            {
                _isLoggedIn = value; OnPropertyChanged(() => IsLoggedIn);
            }
        }

        public string IconPath
        {
            get => _iconPath;
            set
            {
                _iconPath = value; OnPropertyChanged(() => IconPath);
            }
        }

        /// <summary>
        /// Set only through SetIsDisconnectedStatus, which pairs it with the matching icon.
        /// </summary>
        public bool IsDisconnected { get; set; }

        public Visibility CurrentWarningVisibility
        {
            get => _warningState;
            set { _warningState = value; OnPropertyChanged(() => CurrentWarningVisibility); }
        }

        public bool IsAuthorMode { get; set; }

        /// <summary>
        /// The task service is resolved from the session on first access and reused after that.
        /// </summary>
        public ITaskService TaskService => _taskService ?? (_taskService = _session.GetService<ITaskService>());

        public void DropFiles(List<UrlDropDetails> urls)
        {
            // Each public drop entry rejects null, then passes only its own list to AttachFiles,
            // leaving the other parameters null.
            if (urls == null)
            {
                throw new ArgumentNullException(nameof(urls));
            }

            AttachFiles(urls:urls);
        }

        public void DropFiles(List<string> filePaths)
        {
            if (filePaths == null)
            {
                throw new ArgumentNullException(nameof(filePaths));
            }

            AttachFiles(dropList:filePaths);
        }

        public void DropFilesContents(IOutlookDropArgs outlookDropArgs)
        {
            if (outlookDropArgs == null)
            {
                throw new ArgumentNullException(nameof(outlookDropArgs));
            }

            AttachFiles(outlookDropArgs.FileNames, outlookDropArgs.FileContents);
        }
        
        /// <summary>
        /// Dropped content goes to the open task when there is one; otherwise it starts a new task.
        /// The new-task path runs through FireCreateNewTaskEvent, so the warning, permission and
        /// connection checks all still apply.
        /// </summary>
        private void AttachFiles(List<string> dropList = null, List<MemoryStream> dropFileContents = null,
            List<UrlDropDetails> urls = null)
        {
            OutlookDropArgs outlookDropArgs = new OutlookDropArgs()
            {
                FileNames = dropList,
                FileContents = dropFileContents ?? new List<MemoryStream>()
            };

            if (_taskWindowStateService.IsTaskOpen())
            {
                // In this branch DropList may be null, because file names are passed on as given.
                // Only the contents list is replaced with an empty one.
                _eventAggregator.GetEvent<AttachmentEvent>().Publish(new AttachmentEventArgs
                {
                    DropList = outlookDropArgs.FileNames,
                    DropFileContents = outlookDropArgs,
                    UrlDropList = urls
                });

                var newsSaveNotification = _eventAggregator.GetEvent<EnhancedNowNotificationEvent>();
                // Follows the attachment with a notification that carries both the new-item and
                // attachments-added codes.
                newsSaveNotification.Publish(new EnhancedNowNotificationEventArgs
                {
                    Codes = new[]
                    {
                        EnhancedNowNotificationCode.News_New,
                        EnhancedNowNotificationCode.News_AttachmentsAdded,
                    }
                });
            }
            else
            {
                // Null or empty lists are replaced with new empty lists, so task creation never
                // receives a null drop list.
                var args = new NewNowTaskEventArgs()
                {
                    TaskType = TaskType.Instant,
                    DropList = dropList?.Count > 0
                        ? dropList
                        : new List<string>(),
                    DropFileContents = dropFileContents ?? new List<MemoryStream>(),
                    UrlDropList = urls?.Count > 0
                        ? urls
                        : new List<UrlDropDetails>()
                };
                FireCreateNewTaskEvent(args);
            }
        }

        public string LastTaskTitle { get; set; }
    }
}
