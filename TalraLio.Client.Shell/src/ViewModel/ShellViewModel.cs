/*
 * Backs the main shell window. It turns event-aggregator messages into interaction requests raised
 * on the UI thread, holds the window's size, position and state in bindable properties, and
 * persists them through the UI settings helper. Startup runs through LoadedCommand, whose handler
 * publishes a ShellLoadedEvent that this class itself handles to restore the saved geometry.
 * Shutdown runs through ClosingCommand, which asks the global close command for approval once,
 * then publishes shutdown events and saves the window position.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Infrastructure.Commands;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Infrastructure.Helpers;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Shell.ViewModel
{
    public class ShellViewModel : BindableBase, IShellViewModel, Common.Infrastructure.Interfaces.ICloseable
    {
        #region creation

        private ICommand _closingCommand;
        private ICommand _f5RefreshCommand;
        private ICommand _loadedCommand;
        private readonly IApplication _application;

        private InteractionRequest<INotification> _notificationRequest;
        private InteractionRequest<INotification> _errorNotificationRequest;
        private InteractionRequest<IConfirmation> _confirmationRequest;
        private InteractionRequest<IDesktopNotification> _desktopNotificationRequest;
        private InteractionRequest<IUserInputNotification> _userInputRequest;
        private InteractionRequest<IPasswordInputNotification> _passwordInputRequest;

        private readonly ISessionInfo _sessionInfo;
        private readonly ISecurityService _securityService;
        private readonly IUserSettingsService _userSettingsService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IInteractionRequestService _interactionRequestService;
        private readonly IUISettingsHelper _settingsHelper;
        private readonly ICommandLineArgumentsHelper _commandLineArgumentsHelper;

        private UISettings _uiSettings;
        private WindowState _windowState;
        private int _windowX;
        private int _windowY;
        private double _height;
        private double _width;
        private bool _hideOnMinimise;
        private bool _shutdownApproved;
        private bool _navbarVisible = true;
        private const string StartMinimized = "/startminimized";

        private string _iconPath;

        private bool? _isHealthcareEnvironment;

        private bool _masterPanelVisible = true;
        private bool _isUserClinician;

        /// <summary>
        /// Each event starts with an empty delegate, so it can be raised without a null check even
        /// when the view has not subscribed.
        /// </summary>
        public event Action RequestClose = delegate { };
        public event Action<CancelEventArgs> RequestHideWindow = delegate { };
        public event Action HighlightTaskbar = delegate { };
        public event Action ActivateWindow = delegate { };



        public ShellViewModel(IApplication application, IEventAggregator eventAggregator,
            IInteractionRequestService interactionRequestService, IThreadOptionProvider threadOptionProvider,
            IUISettingsHelper settingsHelper, IScreenCalculator screenCalculator, ICommandLineArgumentsHelper commandLineArgumentsHelper,
            ISession session)
        {
            _application = application;

            _eventAggregator = eventAggregator;
            _interactionRequestService = interactionRequestService;
            _settingsHelper = settingsHelper;
            _commandLineArgumentsHelper = commandLineArgumentsHelper;

            _uiSettings = new UISettings();

            _sessionInfo = session.SessionInfo;
            _securityService = session.GetService<ISecurityService>();
            _userSettingsService = session.GetService<IUserSettingsService>();

            RegisterDefaultSettings(screenCalculator);

            _eventAggregator.GetEvent<NavbarVisibilityEvent>().Subscribe(args => NavbarVisible = args.IsVisible);

            // Interaction events are delivered on the provider's UserInterface thread option
            // because they raise requests the view reacts to; the visibility subscriptions pass no
            // thread option.
            _eventAggregator.GetEvent<NotificationEvent>()
                .Subscribe(ShowNotification, threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<ConfirmationEvent>()
                .Subscribe(ShowConfirmation, threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<DesktopNotificationEvent>()
                .Subscribe(ShowDesktopNotification, threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<UserInputEvent>().Subscribe(ShowUserInput, threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<PasswordInputEvent>()
                .Subscribe(ShowPasswordInput, threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<ShellLoadedEvent>().Subscribe(OnShellOpened, threadOptionProvider.UserInterface);
            _eventAggregator.GetEvent<ActivateMainShellEvent>().Subscribe(OnActivateShell, threadOptionProvider.UserInterface);

            // Search and healthcare toggles both drive the master panel: whichever of the two
            // events arrived last decides its value, with toggled on hiding the panel and toggled
            // off showing it.
            _eventAggregator.GetEvent<SearchToggleEvent>()
                .Subscribe(args => MasterPanelVisible = !args.ToggledOn);

            _eventAggregator.GetEvent<HealthcareEvent>()
                .Subscribe(args => MasterPanelVisible = !args.ToggledOn);

            // When settings change, only the hide-on-minimise flag is re-read; the window geometry
            // is not reloaded.
            _eventAggregator.GetEvent<SettingsUpdatedEvent>()
                .Subscribe(args => GetHideOnMinimiseSetting());
        }

        /// <summary>
        /// Centres the default window on the point returned by the screen calculator: X = centre.X
        /// − width/2 and Y = centre.Y − height/2, truncated by the int cast. For instance, a centre
        /// of (960, 540) with a 1200×800 default gives (360, 140).
        /// </summary>
        private void RegisterDefaultSettings(IScreenCalculator screenCalculator)
        {
            var centreOfScreen = screenCalculator.CalculateCentreOfPrimaryScreen(true);

            _settingsHelper.RegisterDefaultSettings(PelriRo.WindowPositioning.HubWindow, new UISettingDefaultBehaviour
            {
                Height = ShellDefaults.DefaultHeight,
                Width = ShellDefaults.DefaultWidth,
                DefaultX = (int) (centreOfScreen.X - (ShellDefaults.DefaultWidth / 2d)),
                DefaultY = (int) (centreOfScreen.Y - (ShellDefaults.DefaultHeight / 2d))
            });
        }

        /// <summary>
        /// Settings are loaded first, then the hide flag, and only then is the geometry applied, so
        /// a window that starts minimised is already subject to the hide-on-minimise rule when its
        /// state is set.
        /// </summary>
        private void OnShellOpened(ShellLoadedEventArgs args)
        {
            _uiSettings = _settingsHelper.GetUISettingsForWindow(PelriRo.WindowPositioning.HubWindow);

            GetHideOnMinimiseSetting();

            SetWindowPosition(args.StartMinimized);
        }

        /// <summary>
        /// If the local setting is absent the current value is kept, which is false until a setting
        /// has been read.
        /// </summary>
        private void GetHideOnMinimiseSetting()
        {
            if (_userSettingsService.LocalSettingExists("HideHubOnMinimise"))
            {
                _hideOnMinimise = _userSettingsService.GetLocalSetting<bool>("HideHubOnMinimise");
            }
        }

        #endregion

        #region properties and commands

        /// <summary>
        /// Commands and interaction requests are created on first access and cached, so the view's
        /// bindings and the interaction service use the same instance.
        /// </summary>
        public ICommand LoadedCommand => _loadedCommand ?? (_loadedCommand = new DelegateCommand(PublishLoaded));

        public ICommand ClosingCommand => _closingCommand ?? (_closingCommand = new Common.Infrastructure.Presentation.DelegateCommand<CancelEventArgs>(TryShutDown));
        public ICommand F5RefreshCommand => _f5RefreshCommand ?? (_f5RefreshCommand = new DelegateCommand(PublishRefresh));

        public IInteractionRequest NotificationRequest => _notificationRequest ?? (_notificationRequest = new InteractionRequest<INotification>());

        public IInteractionRequest ErrorNotificationRequest => _errorNotificationRequest ?? (_errorNotificationRequest = new InteractionRequest<INotification>());

        public IInteractionRequest ConfirmationRequest => _confirmationRequest ?? (_confirmationRequest = new InteractionRequest<IConfirmation>());

        public IInteractionRequest DesktopNotificationRequest => _desktopNotificationRequest ?? (_desktopNotificationRequest = new InteractionRequest<IDesktopNotification>());

        public IInteractionRequest UserInputRequest => _userInputRequest ?? (_userInputRequest = new InteractionRequest<IUserInputNotification>());

        public IInteractionRequest PasswordInputRequest => _passwordInputRequest ?? (_passwordInputRequest = new InteractionRequest<IPasswordInputNotification>());

        private void PublishRefresh()
        {
            _eventAggregator.GetEvent<RefreshEvent>().Publish(new Client.Infrastructure.Events.RefreshEventArgs());
        }

        public bool NavbarVisible
        {
            get { return _navbarVisible; }
            set { _navbarVisible = value; OnPropertyChanged(() => NavbarVisible); }
        }

        public string IconPath
        {
            get { return _iconPath; }
            set { _iconPath = value; OnPropertyChanged(() => IconPath); }
        }

        public bool MasterPanelVisible
        {
            get { return _masterPanelVisible; }
            set
            {
                _masterPanelVisible = value;
                OnPropertyChanged(() => MasterPanelVisible);
            }
        }

        /// <summary>
        /// Computed on first read and cached for the life of the view model; a missing security
        /// service, missing site data or null site type counts as Standard, giving false.
        /// </summary>
        public bool IsHealthcareEnvironment => (_isHealthcareEnvironment ?? (_isHealthcareEnvironment = (_securityService?.GetSiteData()?.SiteType ?? SiteType.Standard) == SiteType.Healthcare)).Value;
        #endregion

        #region Initialise/Shutdown Methods

        /// <summary>
        /// The first Closing pass hands control to the global close command, with HideShell as the
        /// preparation step and RequestClose as the callback. Once HideShell has marked shutdown as
        /// approved, a later Closing pass skips the command and goes straight to shutdown. If the
        /// arguments end up cancelled, nothing is published or saved.
        /// </summary>
        private void TryShutDown(CancelEventArgs e)
        {
            if (!_shutdownApproved)
            {
                var args = new BeginShutdownEventArgs
                {
                    CancelArgs = e,
                    PrepareShutdown = HideShell,
                    Callback = RequestClose
                };

                if (GlobalClientCommands.CloseCommand.CanExecute(args))
                {
                    GlobalClientCommands.CloseCommand.Execute(args);
                }
            }

            // Shutdown is published and the application's Shutdown is called before the geometry
            // is saved.
            if (!e.Cancel)
            {
                PublishShutdown();

                SaveWindowPosition();
            }
        }

        /// <summary>
        /// Setting the flag before hiding lets the next Closing event pass through TryShutDown
        /// without asking the close command again.
        /// </summary>
        private void HideShell(CancelEventArgs e)
        {
            _shutdownApproved = true;
            RequestHideWindow(e);
        }

        /// <summary>
        /// The clinician flag is set first, then ShellReady is published, then ShellLoaded carrying
        /// the start-minimised decision, which this class handles in OnShellOpened on the UI
        /// thread.
        /// </summary>
        private void PublishLoaded()
        {
            IsUserClinician = _sessionInfo.IsUserClinician();
            _eventAggregator.GetEvent<ShellReadyEvent>().Publish(new ShellReadyEventArgs());

            var minimizeSetting = _userSettingsService.GetLocalSetting<bool>("MinimiseHubOnStartup");

            var startMinimized = _commandLineArgumentsHelper.GetArgumentValue(StartMinimized);

            // && binds tighter than ||, so the window starts minimised when the
            // MinimiseHubOnStartup setting is true or the /startminimized argument is exactly "1".
            // With the setting false, an argument of "0" or no argument at all gives false.
            var minimize = minimizeSetting || !string.IsNullOrEmpty(startMinimized) && "1".Equals(startMinimized);

            _eventAggregator.GetEvent<ShellLoadedEvent>().Publish(new ShellLoadedEventArgs()
            {
                StartMinimized = minimize
            });

            // Publishing the healthcare toggle also reaches this class's own HealthcareEvent
            // subscription, which hides the master panel before the window is activated.
            if (IsUserClinician)
            {
                // Automatically toggle to healthcare mode if logged in as a clinician
                _eventAggregator.GetEvent<HealthcareEvent>().Publish(new HealthcareToggleEventArgs(true));
                ActivateWindow();
            }
        }
#endregion

        #region Interaction Request events

        /// <summary>
        /// Only a DetailedNotification supplies a callback; any other notification is raised with a
        /// null callback.
        /// </summary>
        private void ShowNotification(INotification notification)
        {
            var detailedNotification = notification as DetailedNotification;
            Action<INotification> callback = null;
            if (detailedNotification != null)
            {
                callback = detailedNotification.Callback;
            }
            // An ErrorNotification goes to its own window, whose Retry/Discard set the Result that its callback reads.
            var request = notification is ErrorNotification ? ErrorNotificationRequest : NotificationRequest;
            _interactionRequestService.RaiseNotificationInteraction(request, notification, callback);
        }

        private void ShowConfirmation(IConfirmation confirmation)
        {

            var detailedConfirmation = confirmation as DetailedConfirmation;
            Action<IConfirmation> callback = null;
            // Only a DetailedConfirmation with a non-null Callback passes one on; any other
            // confirmation is raised with null.
            if (detailedConfirmation?.Callback != null)
            {
                callback = detailedConfirmation.Callback;
            }
            _interactionRequestService.RaiseConfirmationInteraction(ConfirmationRequest, confirmation, callback);
        }

        private void ShowDesktopNotification(IDesktopNotification desktop)
        {
            var desktopNotification = desktop as DesktopNotification;
            Action<IDesktopNotification> callback = null;
            if (desktopNotification?.Callback != null)
            {
                callback = desktopNotification.Callback;
            }
            // The taskbar highlight is requested before the notification itself is raised.
            HighlightTaskbar?.Invoke();
            _interactionRequestService.RaiseDesktopNotificationInteraction(DesktopNotificationRequest, desktop, callback);
        }

        private void ShowUserInput(IUserInputNotification userInput)
        {
            _interactionRequestService.RaiseUserInputInteraction(UserInputRequest, userInput);
        }

        private void ShowPasswordInput(IPasswordInputNotification passwordInput)
        {
            _interactionRequestService.RaisePasswordInputInteratction(PasswordInputRequest,passwordInput);
        }

#endregion

        /// <summary>
        /// ShuttingDownEvent is published before ShutdownEvent, which carries this view model, and
        /// both go out before the application's Shutdown is called.
        /// </summary>
        private void PublishShutdown()
        {
            _eventAggregator.GetEvent<ShuttingDownEvent>().Publish(new ShuttingDownEventArgs());
            _eventAggregator.GetEvent<ShutdownEvent>().Publish(new ShutdownEventArgs(this));

            _application.Shutdown();
        }

        private void OnActivateShell(ActivateMainShellEventArgs args)
        {
            ActivateWindow?.Invoke();
        }

        /// <summary>
        /// Minimising while hide-on-minimise is on asks the view to hide the window with a fresh
        /// CancelEventArgs, before the change notification; other states only notify.
        /// </summary>
        public WindowState WindowState
        {
            get { return _windowState; }
            set
            {
                _windowState = value;

                if (_windowState == WindowState.Minimized && _hideOnMinimise)
                {
                    RequestHideWindow(new CancelEventArgs());
                }

                OnPropertyChanged(() => WindowState);
            }
        }

        /// <summary>
        /// The position and size setters ignore writes while the window is maximised, so these
        /// fields keep the last normal-state geometry, which SaveWindowPosition stores alongside
        /// the Maximized flag.
        /// </summary>
        public int WindowPositionX
        {
            get { return _windowX; }
            set
            {
                if (WindowState == WindowState.Maximized)
                {
                    return;
                }

                _windowX = value;
                OnPropertyChanged(() => WindowPositionX);
            }
        }

        public int WindowPositionY
        {
            get { return _windowY; }
            set
            {
                if (WindowState == WindowState.Maximized)
                {
                    return;
                }

                _windowY = value;
                OnPropertyChanged(() => WindowPositionY);
            }
        }

        public double Height
        {
            get { return _height; }
            set
            {
                if (WindowState == WindowState.Maximized)
                {
                    return;
                }

                _height = value;
                OnPropertyChanged(() => Height);
            }
        }

        public double Width
        {
            get { return _width; }
            set
            {
                if (WindowState == WindowState.Maximized)
                {
                    return;
                }

                _width = value;
                OnPropertyChanged(() => Width);
            }
        }

        /// <summary>
        /// Set in PublishLoaded from the session info; it raises no change notification.
        /// </summary>
        public bool IsUserClinician { get; set; }

        /// <summary>
        /// A minimised window saves nothing, so the previously stored geometry survives. Otherwise
        /// X, Y, size and a Maximized flag are written into the settings object last loaded, and
        /// all settings are saved.
        /// </summary>
        private void SaveWindowPosition()
        {
            if (_windowState == WindowState.Minimized)
            {
                return;
            }

            _uiSettings.WindowX = _windowX;
            _uiSettings.WindowY = _windowY;
            _uiSettings.Maximized = _windowState == WindowState.Maximized;
            _uiSettings.Height = _height;
            _uiSettings.Width = _width;

            _settingsHelper.SaveAll();
        }

        /// <summary>
        /// Geometry is assigned before the state because the setters drop writes while maximised;
        /// setting Maximized first would lose the saved size and position. A start-minimised
        /// request overrides the saved Maximized flag.
        /// </summary>
        private void SetWindowPosition(bool startMinimized)
        {
            Height = _uiSettings.Height;
            Width = _uiSettings.Width;
            WindowPositionX = _uiSettings.WindowX;
            WindowPositionY = _uiSettings.WindowY;

            if (startMinimized)
            {
                WindowState = WindowState.Minimized;
                return;
            }

            WindowState = _uiSettings.Maximized ? WindowState.Maximized : WindowState.Normal;
        }
    }
}
