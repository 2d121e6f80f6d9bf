/*
 * Status bar view model that merges session state and connection-recovery status into a single
 * ConnectionDisplayStatus. It raises toast notifications when an aborted session reports an
 * expired password or rejected credentials. The session's three events are marshalled through the
 * dispatcher into update methods. Those methods share _sessionState, _recoveryStatus and
 * _credentialReason and raise change notifications for the computed ConnectionStatus. The view
 * model also exposes the user name, the API host, the client version and a logout command.
 */
using System;
using System.Windows.Input;

using TalraLio.Client.API;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.Common.Configuration;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Module.StatusBar.Properties;

using DevExpress.Mvvm.UI;

using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Module.StatusBar.ViewModel;

public class StatusBarViewModel : BindableBase, IStatusBarViewModel
{
    private static ICommand? _requireCredentialsCommand;
    private readonly IClientApplication _clientApplication;
    private readonly Common.Configuration.IConfigEditor _configEditor;
    private readonly IDispatcher _dispatcher;
    private readonly Microsoft.Practices.Prism.PubSubEvents.IEventAggregator _eventAggregator;
    private readonly ISessionInfo? _sessionInfo;
    private readonly string _alertImageSource = "pack://application:,,,/TalraLio.Client.Common.Infrastructure;component/Resources/Warning Icon_64.png";
    private bool _changePassword;
    /// <summary>
    /// Holds the reason from the latest connection status change; RequireCredentialsCommand reads
    /// it to set PasswordExpired.
    /// </summary>
    private ConnectionStatusChangeReason _credentialReason;
    private ICommand? _logoutCommand;
    private ICommand? _notifyCredentialsRejectedCommand;
    private ICommand? _notifyRequireCredentialsCommand;
    private bool _relaunchRequired;
    private ConnectionRecoveryStatus _recoveryStatus;
    private readonly ISession _session;
    private State _sessionState;
    private TimeSpan? _timeUntilReconnection;
    private readonly IIdentityProtocolProvider _identityProtocolProvider;
    /// <summary>
    /// True while the session is Disconnected or Disconnecting; recovery updates other than
    /// Connected are then dropped, so the indicator does not show reconnect progress.
    /// </summary>
    private bool _ignoreRecoveryStatusUpdates;

    public StatusBarViewModel(
        ISession session,
        Microsoft.Practices.Prism.PubSubEvents.IEventAggregator eventAggregator,
        IIdentityProtocolProvider identityProtocolProvider,
        IConfigEditor configEditor,
        IClientApplication clientApplication,
        IDispatcher dispatcher)
    {
        _session = session;
        _sessionInfo = session.SessionInfo;
        _eventAggregator = eventAggregator;
        _identityProtocolProvider = identityProtocolProvider;
        _clientApplication = clientApplication;
        _dispatcher = dispatcher;
        // Each handler runs its update through the dispatcher, so fields and property
        // notifications change on the dispatcher's thread.
        session.ConnectionStatusChanged += (_, args) => _dispatcher.Invoke(() => UpdateConnectionStatus(args));
        session.ConnectionRecoveryChanged += (_, args) => _dispatcher.Invoke(() => UpdateRecoveryStatus(args));
        session.StateChanged += state => _dispatcher.Invoke(() => UpdateSessionState(state));
        // Seeds the state from the current session info so the indicator is correct before any
        // event arrives; if there is no session info, the state stays at its default.
        if (_sessionInfo != null)
        {
            UpdateSessionState(_sessionInfo.State);
        }

        _configEditor = configEditor;
    }

    public bool ChangePassword
    {
        get => _changePassword;
        set => SetProperty(ref _changePassword, value);
    }

    public bool RelaunchRequired
    {
        get => _relaunchRequired;
        set => SetProperty(ref _relaunchRequired, value);
    }

    /// <summary>
    /// Reads the protocol the module stored at login, so the value can change over this view
    /// model's lifetime.
    /// </summary>
    public bool UsingOpenId => _identityProtocolProvider.Protocol == Core.IdentityProtocol.OpenIdConnect;

    public TimeSpan? TimeUntilReconnection
    {
        get => _timeUntilReconnection;

        private set => SetProperty(ref _timeUntilReconnection, value);
    }

    public ConnectionDisplayStatus ConnectionStatus
    {
        get
        {
            // Recovery status takes priority. For example, WaitingToReconnect shows Waiting
            // whatever the session state is. Only for Connected or unlisted recovery values does
            // the session state decide: Authenticating gives Connecting, and ConnectionLost gives
            // Disconnected.
            switch (_recoveryStatus)
            {
                case ConnectionRecoveryStatus.Connecting:
                    return ConnectionDisplayStatus.Connecting;
                case ConnectionRecoveryStatus.WaitingToReconnect:
                    return ConnectionDisplayStatus.Waiting;
                case ConnectionRecoveryStatus.NoNetwork:
                case ConnectionRecoveryStatus.Aborted:
                case ConnectionRecoveryStatus.Abandoning:
                    return ConnectionDisplayStatus.Disconnected;
                default:
                    switch (_sessionState)
                    {
                        case State.Connected:
                        // The session's state once it is up (its StateChanged and SessionInfo report Active).
                        case State.Active:
                            return ConnectionDisplayStatus.Connected;
                        case State.Connecting:
                        case State.Authenticating:
                        case State.Test:
                            return ConnectionDisplayStatus.Connecting;
                    }

                    return ConnectionDisplayStatus.Disconnected;
            }
        }
    }

    /// <summary>
    /// Uses the info captured in the constructor; if that was null, it reads the session's info
    /// again on each access.
    /// </summary>
    private ISessionInfo CurrentSessionInfo => _sessionInfo ?? _session.SessionInfo;

    private void UpdateRecoveryStatus(ConnectionRecoveryChangedArgs args)
    {
        if (_ignoreRecoveryStatusUpdates && args.Status != ConnectionRecoveryStatus.Connected)
        {
            return;
        }

        _recoveryStatus = args.Status;
        // ConnectionStatus is computed, so its change must be raised by hand after each input
        // field changes.
        OnPropertyChanged(() => ConnectionStatus);
        TimeUntilReconnection = args.RemainingDelay;
        if (args.Status == ConnectionRecoveryStatus.Connected)
        {
            // A completed reconnect clears the password-change flag.
            ChangePassword = false;
        }
    }

    private void UpdateConnectionStatus(ConnectionStatusChangedArgs args)
    {
        _credentialReason = args.Reason;
        // Outside recovery, a status change rewrites the session state: Connected maps to
        // State.Connected and anything else to ConnectionLost. During recovery, the recovery
        // status drives the display instead.
        if (_recoveryStatus == ConnectionRecoveryStatus.Connected)
        {
            _sessionState = args.ConnectionStatus == API.ConnectionStatus.Connected ? State.Connected : State.ConnectionLost;
        }

        OnPropertyChanged(() => ConnectionStatus);

        // Under OpenID Connect, any aborted session asks for credentials again without marking the
        // password expired. The method returns early, so RelaunchRequired is left unchanged.
        if (UsingOpenId)
        {
            // The !ChangePassword check limits the toast to the transition into the flagged state;
            // the flag is set on the next line.
            if (!ChangePassword && CurrentSessionInfo.State == State.Aborted)
            {
                NotifyPasswordExpiredCommand.Execute(false);
            }

            ChangePassword = CurrentSessionInfo.State == State.Aborted;
            return;
        }

        // Each toast fires once per transition, because the guarding flags are only reassigned
        // after these checks.
        if (!ChangePassword && CurrentSessionInfo.State == State.Aborted && args.Reason == ConnectionStatusChangeReason.PasswordExpired)
        {
            NotifyPasswordExpiredCommand.Execute(true);
        }

        if (!RelaunchRequired && CurrentSessionInfo.State == State.Aborted && args.Reason == ConnectionStatusChangeReason.CredentialsRejected)
        {
            NotifyCredentialsRejectedCommand.Execute(null);
        }

        // Both flags follow the latest reason, so a later change with any other reason clears
        // them.
        ChangePassword = args.Reason == ConnectionStatusChangeReason.PasswordExpired;
        RelaunchRequired = args.Reason == ConnectionStatusChangeReason.CredentialsRejected;
    }

    private void UpdateSessionState(State state)
    {
        _sessionState = state;
        _ignoreRecoveryStatusUpdates = state is State.Disconnected or State.Disconnecting;
        if (_ignoreRecoveryStatusUpdates)
        {
            _recoveryStatus = ConnectionRecoveryStatus.Connected;
            TimeUntilReconnection = null;
        }

        OnPropertyChanged(() => ConnectionStatus);
    }

    /// <summary>
    /// Publishes EnterCredentialsEvent with the current user name, marking PasswordExpired when the
    /// last reason was PasswordExpired.
    /// </summary>
    public ICommand RequireCredentialsCommand => _requireCredentialsCommand ??= new DelegateCommand(() =>
        _eventAggregator.GetEvent<EnterCredentialsEvent>().Publish(new EnterCredentialsEventArgs
        {
            UserName = GetUserName(),
            PasswordExpired = _credentialReason == ConnectionStatusChangeReason.PasswordExpired
        }));

    /// <summary>
    /// The parameter is bool?, and only true counts as expired; null and false both produce a
    /// non-expired notice.
    /// </summary>
    private ICommand NotifyPasswordExpiredCommand => _notifyRequireCredentialsCommand ??= new DelegateCommand<bool?>(passwordExpired =>
        _eventAggregator.GetEvent<ToastNotificationRequestEvent>()
            .Publish(RequireCredentialsNotificationHelper.GetRequireCredentialsNotificationEventArgs(_eventAggregator, GetUserName(), passwordExpired == true)));

    /// <summary>
    /// Shows an alert toast in the bottom-right corner with the warning icon and the
    /// credential-rejected resource texts.
    /// </summary>
    public ICommand NotifyCredentialsRejectedCommand => _notifyCredentialsRejectedCommand ??= new DelegateCommand(() =>
        _eventAggregator.GetEvent<ToastNotificationRequestEvent>().Publish(new ToastNotificationRequestEventArgs(NotificationType.Default, Resources.CredentialsNotValidTitle, Resources.CredentialsNotValidMessage, _alertImageSource)
        {
            IsAlert = true,
            NotificationPosition = NotificationPosition.BottomRight
        }));

    /// <summary>
    /// The Uri constructor throws if the ApiGatewayBaseAddress setting is null or not an absolute
    /// URI; otherwise only the host part is shown.
    /// </summary>
    public string ApiHostName => new Uri(_configEditor.GetAppSetting("ApiGatewayBaseAddress")).Host;

    /// <summary>
    /// Keeps the text before the first space, or the whole string if there is no space.
    /// </summary>
    public string ClientVersion => _clientApplication.Version.Split(' ')[0];

    public string FullClientVersion => _clientApplication.Version;

    public ICommand LogoutCommand => _logoutCommand ??= new DelegateCommand(() =>
        _eventAggregator.GetEvent<LogoutEvent>().Publish(new LogoutEventArgs(this)));

    public string UserName => Resources.UserName + " " + GetUserName();

    private string GetUserName()
    {
        // Returns an empty name when either the session info or its user info is null.
        var userInfo = CurrentSessionInfo?.UserInfo;
        return userInfo == null ? string.Empty : userInfo.UserName;
    }
}
