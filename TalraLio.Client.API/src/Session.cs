/*
 * Runs the client session as a state machine whose states are built with this session as their
 * context. The public Logon, LogOff, LogOut and Reconnect calls go to the current
 * SessionStateBase. The ISessionContext members forward to the session service, passing the stored
 * credentials, session info and locale. ChangeState exits the old state, recomputes the recovery
 * flag and swaps in the new state under _connectionStatusLock, then raises StateChanged, enters
 * the new state, and publishes recovery and connection-status events outside the lock. Disconnects
 * reported by the session service and security-token renewals feed back into the same state
 * changes and session pings.
 */
using TalraLio.Core.Authentication;
using TalraLio.Core.Credentials;
using TalraLio.Diagnostics;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using TalraLio.Client.API.Comms;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.HouseKeeping;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Models;

namespace TalraLio.Client.API
{
    internal class Session : ISessionContext, ISession, IServiceProvider
    {
        /// <summary>
        /// Guards _showReconnecting, both recovery-status fields and the swap of _currentState.
        /// Events are raised only after it is released, so handlers can call back into the session.
        /// </summary>
        private readonly object _connectionStatusLock = new object();
        /// <summary>
        /// True while recovering from the loss of an Active session. UpdateRecovery sets and clears
        /// it, and recovery statuses are only set while it is true.
        /// </summary>
        private bool _showReconnecting;
        /// <summary>
        /// The recovery status object last published. It is compared by reference so the same
        /// status is never raised twice.
        /// </summary>
        private ConnectionRecoveryChangedArgs _updatedRecoveryStatus;
        /// <summary>
        /// The pending recovery status. It starts at None, so nothing is published until a recovery
        /// begins.
        /// </summary>
        private ConnectionRecoveryChangedArgs _connectionRecoveryStatus = new ConnectionRecoveryChangedArgs(ConnectionRecoveryStatus.None);

        // Services
        private readonly ISessionService _sessionService;
        private readonly IClientServiceFactory _clientServiceProvider;
        private readonly IClientServiceErrorHandler _serviceErrorHandler;
        private readonly IClientCredentialsProvider _clientCredentialsProvider;
        private readonly SessionInfo _sessionInfo;
        private readonly IHouseKeepingService _houseKeepingService;
        private readonly IVersionCompatibilityService _versionCompatibilityService;
        private readonly ISecurityTokenManager _securityTokenManager;
        private readonly ITelemetryService _telemetryService;
        private readonly ILogger _logger;

        // State
        private SessionStateBase _currentState;
        /// <summary>
        /// Locale captured by Logon and passed to both logon calls of the session service.
        /// </summary>
        private int _locale;
        /// <summary>
        /// Becomes true only once the factory returns an update service and it is registered. A
        /// null service leaves it false, so the next Logon tries again.
        /// </summary>
        private bool _updateServiceConfigured;

        public TaskScheduler TaskScheduler { get; }

        public State State => _currentState.State;

        /// <summary>
        /// When a recovering session retries from RequireCredentials, Connecting is published
        /// before the attempt. On an authentication failure the status goes back to
        /// AuthenticationRequired, but only if the session is still in RequireCredentials and still
        /// recovering.
        /// </summary>
        void ISessionContext.Connect()
        {
            lock (_connectionStatusLock)
            {
                if (_showReconnecting && _currentState.State == State.RequireCredentials)
                {
                    _connectionRecoveryStatus = new ConnectionRecoveryChangedArgs(ConnectionRecoveryStatus.Connecting);
                }
            }
            UpdateConnectionRecoveryStatus();

            try
            {
                _sessionService.StartSession(_clientCredentialsProvider.GetCredentials(), _sessionInfo);
            }
            catch (AuthenticationException)
            {
                if (TrySetRecoveryStatus(ConnectionRecoveryStatus.AuthenticationRequired,
                        State.RequireCredentials))
                {
                    UpdateConnectionRecoveryStatus();
                }

                // Rethrown so the calling state still sees the failed connection.
                throw;
            }
        }
        
        void ISessionContext.Disconnect(bool gracefully)
        {
            _sessionService.Disconnect(gracefully);
        }

        void ISessionContext.Logon()
        {
            _sessionService.Logon(_clientCredentialsProvider.GetCredentials(), _sessionInfo, _locale);
        }

        void ISessionContext.LogonOffline()
        {
            _sessionService.LogonOffline(_clientCredentialsProvider.GetCredentials(), _sessionInfo, _locale);
        }

        void ISessionContext.LogOff()
        {
            _sessionService.StopSession();
        }

        void ISessionContext.LogOut()
        {
            _sessionService.LogOut(_clientCredentialsProvider.GetCredentials());
        }

        void ISessionContext.Resync()
        {
            _sessionService.ReSync();
        }

        /// <summary>
        /// Ordering matters here. The old state exits first. The swap and the recovery update
        /// happen as one locked step, so UpdateReconnectingState never pairs a new state with a
        /// stale flag. StateChanged fires before EnterState.
        /// </summary>
        void ISessionContext.ChangeState(SessionStateBase newState)
        {
            if (newState == null)
            {
                throw new ArgumentNullException(nameof(newState));
            }

            try
            {
                _logger.Debug("Session::ChangeState - From: {CurrentState} To: {NewState}", _currentState.State, newState.State);

                bool showReconnecting;

                _currentState.ExitState();

                var lastState = _currentState.State;

                lock (_connectionStatusLock)
                {
                    UpdateRecovery(newState, lastState);
                    _currentState = newState;
                }

                StateChanged(newState.State);
                newState.EnterState();
                UpdateConnectionRecoveryStatus();

                // The state is read again under the lock rather than taken from newState. This way
                // the connection event reflects whatever state is current after EnterState
                // returns. States not listed raise no connection event.
                SessionStateBase state = GetCurrentStateSnapshot(out showReconnecting);
                switch (state.State)
                {
                    case State.Disconnected:
                    case State.Reconnecting:
                    case State.Offline:
                        ConnectionStatusChanged(this, new ConnectionStatusChangedArgs(ConnectionStatus.Disconnected, ConnectionStatusChangeReason.Unknown));
                        break;
                    // RequireCredentials reports Disconnected only during recovery or when
                    // arriving from a state other than Connected or Disconnected. For example,
                    // going from Active to RequireCredentials sets the recovery flag and raises
                    // the event with the state's reason. Going from Connected to
                    // RequireCredentials without recovery raises nothing.
                    case State.RequireCredentials when showReconnecting || lastState is not (State.Connected or State.Disconnected):
                        var credentialsState = state as RequireCredentialsState;
                        ConnectionStatusChanged(this, new ConnectionStatusChangedArgs(ConnectionStatus.Disconnected, credentialsState?.Reason ?? ConnectionStatusChangeReason.Unknown));
                        break;
                    case State.Active:
                        ConnectionStatusChanged(this, new ConnectionStatusChangedArgs(ConnectionStatus.Connected, ConnectionStatusChangeReason.Unknown));

                        // Each entry into Active also requests the client settings, with the
                        // argument false.
                        GetClientSettings();
                        break;
                }

            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Exception caught in when changing state.");
                // Every exception is logged and rethrown. Only an invalid-client-version failure
                // while entering CompatibilityCheck also moves a showing recovery to Disconnected.
                if (newState.State == State.CompatibilityCheck
                    && ex is AuthenticationException { Result: AuthenticationResult.InvalidClientVersion })
                {
                    TrySetRecoveryStatus(ConnectionRecoveryStatus.Disconnected);
                    UpdateConnectionRecoveryStatus();
                }
                throw;
            }
        }

        /// <summary>
        /// Progress is accepted only from the exact state instance that is still current, only
        /// while it is Reconnecting and recovery is showing. Reports from replaced states are
        /// dropped without publishing.
        /// </summary>
        void ISessionContext.UpdateReconnectingState(SessionStateBase source, ConnectionRecoveryChangedArgs progress)
        {
            if (progress == null)
            {
                throw new ArgumentNullException(nameof(progress));
            }

            lock (_connectionStatusLock)
            {
                if (_showReconnecting && ReferenceEquals(_currentState, source)
                                      && _currentState.State is State.Reconnecting)
                {
                    _connectionRecoveryStatus = progress;
                }
                else
                {
                    return;
                }
            }

            UpdateConnectionRecoveryStatus();
        }

        /// <summary>
        /// Both values are read under one lock so the flag matches the returned state.
        /// </summary>
        private SessionStateBase GetCurrentStateSnapshot(out bool showReconnecting)
        {
            lock (_connectionStatusLock)
            {
                showReconnecting = _showReconnecting;
                return _currentState;
            }
        }

        /// <summary>
        /// Called with the lock held. For example, Active to Disconnected sets the flag and the
        /// status Reconnecting. Disconnected to Connected keeps the flag through the default arm
        /// and gives Connecting. Connected to Active clears the flag and gives None.
        /// </summary>
        private void UpdateRecovery(SessionStateBase newState, State previousState)
        {
            // This log line is written before the flag is cleared by the switch below.
            if (newState.State == State.Active && _showReconnecting)
            {
                _logger.Info("Session recovery completed.");
            }

            _showReconnecting = newState.State switch
            {
                State.Inactive or State.Active or State.LogOut => false,
                State.Disconnected or State.Reconnecting or State.Offline or State.RequireCredentials =>
                    previousState is State.Active || _showReconnecting,
                _ => _showReconnecting
            };

            ConnectionRecoveryStatus recoveryStatus = _showReconnecting
                ? newState.State switch
                {
                    State.Connected or State.Active or State.CompatibilityCheck => ConnectionRecoveryStatus.Connecting,
                    State.RequireCredentials => ConnectionRecoveryStatus.AuthenticationRequired,
                    _ => ConnectionRecoveryStatus.Reconnecting
                }
                : ConnectionRecoveryStatus.None;

            // A new None object is created only when leaving a non-None status. Repeated None
            // transitions therefore keep the same object, and UpdateConnectionRecoveryStatus
            // publishes nothing for them.
            if ((recoveryStatus != ConnectionRecoveryStatus.None) || (_connectionRecoveryStatus.Status != ConnectionRecoveryStatus.None))
            {
                _connectionRecoveryStatus = new ConnectionRecoveryChangedArgs(recoveryStatus);
            }
        }
        
        /// <summary>
        /// Returns false when no recovery is showing, or when requiredState is given and differs
        /// from the current state. A null requiredState skips the state check.
        /// </summary>
        private bool TrySetRecoveryStatus(ConnectionRecoveryStatus status, State? requiredState = default)
        {
            lock (_connectionStatusLock)
            {
                if (!_showReconnecting || (requiredState.HasValue && _currentState.State != requiredState.Value))
                {
                    return false;
                }

                _connectionRecoveryStatus = new ConnectionRecoveryChangedArgs(status);
                return true;
            }
        }

        /// <summary>
        /// Skips publishing when the pending object is the one already published, or when it is
        /// None and nothing has ever been published. The event is raised outside the lock.
        /// </summary>
        private void UpdateConnectionRecoveryStatus()
        {
            ConnectionRecoveryChangedArgs statusToPublish;

            lock (_connectionStatusLock)
            {
                if (ReferenceEquals(_connectionRecoveryStatus, _updatedRecoveryStatus) ||
                    (_connectionRecoveryStatus.Status == ConnectionRecoveryStatus.None && _updatedRecoveryStatus == null))
                {
                    return;
                }

                _updatedRecoveryStatus = _connectionRecoveryStatus;
                statusToPublish = _updatedRecoveryStatus;
            }

            ConnectionRecoveryChanged(this, statusToPublish);
        }

        /// <summary>
        /// Pings the session after a token renewal, but only for token credentials. Failures are
        /// logged instead of propagating into the token manager's event.
        /// </summary>
        private void OnSecurityTokenRenewed()
        {
            if (_clientCredentialsProvider.GetCredentials() is ITokenCredentials)
            {
                try
                {
                    _sessionService.PingSession();
                }
                catch (Exception ex)
                {
                    _logger.Error(ex, "Exception caught when reacting to token renewal.");
                }
            }
        }

        /// <summary>
        /// The events start with empty handlers so they can be raised without null checks.
        /// </summary>
        public event EventHandler<ConnectionRecoveryChangedArgs> ConnectionRecoveryChanged = (sender, args) => { };
        
        public ISessionInfo SessionInfo => _sessionInfo;

        public event ConnectionStatusChangedHandler ConnectionStatusChanged = (x, y) => { };
        public event Action<State> StateChanged = x => { };

        /// <summary>
        /// Returns a logger whose context is the type owning the calling method, taken from the
        /// stack frame one level above this getter.
        /// </summary>
        public ILogger Logger => _logger.ForContext(new StackFrame(1).GetMethod().ReflectedType);

        /// <summary>
        /// The order of steps matters. _sessionInfo must be assigned before
        /// sessionManager.SetSession, because SetSession resolves a service through GetService,
        /// which passes SessionInfo. The session starts in InactiveState.
        /// </summary>
        public Session(
            ISessionManager sessionManager,
            IClientApplication clientApplication,
            ISessionService sessionService,
            IClientServiceFactory clientServiceProvider,
            IClientServiceErrorHandler serviceErrorHandler,
            IClientCredentialsProvider clientCredentialsProvider,
            TaskScheduler taskScheduler,
            IHouseKeepingService housekeepingService,
            ILogger logger,
            ISecurityTokenManager securityTokenManager,
            ITelemetryService telemetryService)
        {
            if (sessionManager == null)
            {
                throw new ArgumentNullException(nameof(sessionManager));
            }

            _sessionService = sessionService ?? throw new ArgumentNullException(nameof(sessionService));
            _clientServiceProvider = clientServiceProvider ?? throw new ArgumentNullException(nameof(clientServiceProvider));
            _serviceErrorHandler = serviceErrorHandler ?? throw new ArgumentNullException(nameof(serviceErrorHandler));
            _clientCredentialsProvider = clientCredentialsProvider ?? throw new ArgumentNullException(nameof(clientCredentialsProvider));
            TaskScheduler = taskScheduler ?? throw new ArgumentNullException(nameof(taskScheduler));
            _houseKeepingService = housekeepingService ?? throw new ArgumentNullException(nameof(housekeepingService));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _securityTokenManager = securityTokenManager ?? throw new ArgumentNullException(nameof(securityTokenManager));
            _telemetryService = telemetryService ?? throw new ArgumentNullException(nameof(telemetryService));

            DiagnosticsTrace.Initialise("TalraLio");

            // A disconnect reported by the session service drives a state change through
            // TransitionToDisconnected.
            _sessionService.OnDisconnect += TransitionToDisconnected;
            _serviceErrorHandler.SetSessionContext(this);

            _currentState = new InactiveState(this);
            _sessionInfo = new SessionInfo(this, clientApplication.Application);
            // The version compatibility service is created once here and reused by every
            // compatibility check.
            _versionCompatibilityService = clientServiceProvider.CreateService<IVersionCompatibilityService>(_sessionInfo);

            sessionManager.SetSession(this);
            securityTokenManager.TokenRenewed += OnSecurityTokenRenewed;
        }

        /// <summary>
        /// Throws SessionNotObtained until the session info holds user info.
        /// </summary>
        public Guid UserId
        {
            get
            {
                if (SessionInfo.UserInfo == null)
                {
                    throw new ApiException(Core.ErrorCode.SessionNotObtained);
                }

                return SessionInfo.UserInfo.UserId;
            }
        }

        /// <summary>
        /// Credentials and locale are stored before the state logs on, so the ISessionContext
        /// callbacks can read them. Housekeeping and the token monitor start only if the state's
        /// Logon does not throw.
        /// </summary>
        public AuthenticationResult Logon(ICredentials credentials, int locale)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            _clientCredentialsProvider.SetCredentials(credentials);
            _locale = locale;

            ConfigureUpdateService();

            _securityTokenManager.SetSession(this);

            AuthenticationResult authenticationResult = AuthenticationResult.Success;
            try
            {
                _currentState.Logon();

                // Start the housekeeping service after a successful logon
                if (!_houseKeepingService.IsRunning)
                {
                    _houseKeepingService.Start();
                }

                // Start the token monitor
                _securityTokenManager.StartTokenMonitor();
            }
            catch (AuthenticationException az)
            {
                _telemetryService.TrackException(az);
                authenticationResult = az.Result;
            }
            catch (DisconnectedException dx)
            {
                _telemetryService.TrackException(dx);
                // A disconnection during logon is reported as SessionNotStarted.
                authenticationResult = AuthenticationResult.SessionNotStarted;
            }

            return authenticationResult;
        }

        /// <summary>
        /// The token monitor and housekeeping are stopped before the state logs off.
        /// </summary>
        public void LogOff()
        {
            // Stop the token monitor.
            _securityTokenManager.StopTokenMonitor();

            // Stop the housekeeping service after a logoff
            if (_houseKeepingService.IsRunning)
            {
                _houseKeepingService.Stop();
            }

            _currentState.LogOff();
        }

        public void LogOut()
        {
            _currentState.LogOut();
        }

        /// <summary>
        /// Blocks the calling thread until the asynchronous compatibility check completes.
        /// </summary>
        public CompatibilityCheckResult PerformBackendCompatibilityCheck()
        {
            return _versionCompatibilityService
                .IsClientCompatibleAsync(_sessionInfo)
                .GetAwaiter().GetResult();
        }

        public void Reconnect()
        {
            _currentState.Reconnect();
        }
        
        /// <summary>
        /// Each call asks the factory for the service, bound to this session's info.
        /// </summary>
        public T GetService<T>() where T : IClientService
        {
            return _clientServiceProvider.CreateService<T>(SessionInfo);
        }

        /// <summary>
        /// Handles the session service's disconnect notice. It does nothing if the session is
        /// already Disconnected, RequireCredentials or Reconnecting. A Connected session that is
        /// not recovering goes to Inactive; every other case goes to Disconnected. From Active,
        /// that lets UpdateRecovery start a recovery.
        /// </summary>
        private void TransitionToDisconnected()
        {
            bool showReconnecting;

            lock (_connectionStatusLock)
            {
                showReconnecting = _showReconnecting;
            }

            if (State != State.Disconnected
                && State != State.RequireCredentials
                && State != State.Reconnecting)
            {
                if (State == State.Connected && !showReconnecting)
                {
                    ((ISessionContext)this).ChangeState(new InactiveState(this));
                }
                else
                {
                    ((ISessionContext)this).ChangeState(new DisconnectedState(this));
                }
            }
        }

        private void ConfigureUpdateService()
        {
            if (!_updateServiceConfigured)
            {
                var updateService = _clientServiceProvider.CreateService<IUpdateService>(SessionInfo);
                if (updateService != null)
                {
                    updateService.Register(this);
                    _updateServiceConfigured = true;
                }
            }
        }

        /// <summary>
        /// Creates the user settings service through the factory on every call and asks it for
        /// settings with the argument false.
        /// </summary>
        public Services.Models.ClientSettings GetClientSettings()
        {
            return _clientServiceProvider
                .CreateService<IUserSettingsService>(SessionInfo)
                .GetClientSettings(false);
        }
    }
}
