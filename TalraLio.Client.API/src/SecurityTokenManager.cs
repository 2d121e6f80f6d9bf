/*
 * Supplies security tokens to a session by caching the current token and fetching a new one from a
 * lazily created inner provider only when the cached one is missing or past its expiry. Token
 * reads, refreshes and invalidations share _tokenLock, while a background monitor, started and
 * stopped under _monitorLock, forces a refresh shortly before each expiry. Refresh failures become
 * session state changes: credential timeouts and invalid passwords move the session to
 * RequireCredentials, and other token errors disconnect it. SetSession must be called before a
 * token is requested, since the credentials check and the failure handlers read _session.
 */
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Tokens;
using TalraLio.Client.Logging;
using TalraLio.Core;
using TalraLio.Core.Credentials;
using TalraLio.Services.Factory.Interfaces;
using System;
using System.IdentityModel.Tokens;
using System.Threading;
using System.Threading.Tasks;

namespace TalraLio.Client.API
{
    internal class SecurityTokenManager : ISecurityTokenManager, ISecurityTokenProvider
    {
        private readonly ICredentialsProvider _credentialsProvider;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly TaskScheduler _taskScheduler;
        private readonly Lazy<ISecurityTokenProvider> _innerProvider;
        private readonly ILogger _logger;
        /// <summary>
        /// Set through the user right service; while false, a rights change leaves the cached token
        /// in place.
        /// </summary>
        private bool _enableTokenRenewal;
        private ISession _session;
        private SecurityToken _token;
        private bool _isMonitoring;
        private Task _monitoringTask;
        private CancellationTokenSource _cancellationTokenSource;

        // Initial delay in seconds for the first retry after an exception occurs. The delay doubles on each
        // subsequent failed retry. This ensures quick recovery from transient errors while preventing rapid,
        // repeated retries that could overload the system in cases of persistent failures.
        private const int InitialRetryDelaySeconds = 5;

        // Timeout in seconds to wait for the monitor task to stop. If the task does not finish within this duration,
        // the stop process will time out, which may indicate an unexpected delay or lack of responsiveness
        // in the running task. Adjust this value to accommodate acceptable shutdown delays.
        private const int MonitorStopTimeoutSeconds = 5;

        /// <summary>
        /// Margin taken off the remaining lifetime, so the monitor refreshes 30 seconds before the
        /// token expires.
        /// </summary>
        private static readonly TimeSpan TokenExpiryBuffer = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Poll interval while no token exists yet, and also the upper limit of the retry backoff.
        /// </summary>
        private static readonly TimeSpan DefaultWaitTime = TimeSpan.FromMinutes(1);

        /// <summary>
        /// _tokenLock guards _token; the monitor holds it only to copy the reference, so it is
        /// never held across a delay.
        /// </summary>
        private readonly object _tokenLock = new object();
        private readonly object _monitorLock = new object();

        /// <summary>
        /// Starts with an empty handler so invoking the event never needs a null check.
        /// </summary>
        public event Action TokenRenewed = () => { };

        public SecurityTokenManager(
            ISecurityTokenProviderFactory tokenProviderFactory,
            ICredentialsProvider credentialsProvider,
            IDateTimeWrapper dateTimeWrapper,
            TaskScheduler taskScheduler,
            ILogger logger)
        {
            _credentialsProvider = credentialsProvider;
            _dateTimeWrapper = dateTimeWrapper;
            _taskScheduler = taskScheduler;
            // Any credentials change drops the cached token and has the inner provider drop its
            // own, so the next request fetches with the new credentials.
            _credentialsProvider.CredentialsChanged += (s, e) => InvalidateToken();
            // The factory is not called until the inner provider is first needed, by a token
            // request or an invalidation.
            _innerProvider = new Lazy<ISecurityTokenProvider>(() => tokenProviderFactory.Create(_credentialsProvider));
            _logger = logger.ForContext<SecurityTokenManager>();
        }

        public SecurityToken GetSecurityToken() => GetSecurityTokenInternal();

        private SecurityToken GetSecurityTokenInternal()
        {
            // Monitor locks are reentrant, so the nested lock taken by RefreshToken on this same
            // thread does not block.
            lock (_tokenLock)
            {
                if (TokenIsValid()) return _token;

                var innerProvider = _innerProvider.Value;

                // If we are already waiting for credentials then do not call the inner provider,
                // otherwise it will prompt the user for credentials yet again!
                if (IsWaitingForCredentials(innerProvider))
                {
                    throw new SecurityTokenException(ErrorCode.TimeOutWaitingForCredentialsEntry);
                }

                // Fills _token or throws; the result is returned while the lock is still held, so
                // a concurrent invalidation cannot clear it in between.
                RefreshToken();

                return _token;
            }
        }

        private void RefreshToken(bool forceRefresh = false)
        {
            lock (_tokenLock)
            {
                try
                {
                    var innerProvider = _innerProvider.Value;
                    _logger.Debug("Refreshing access token, ForceRefresh: {ForceRefresh}", forceRefresh);

                    // A forced refresh first asks an inner provider that supports invalidation to
                    // discard its own token before a new one is requested.
                    if (forceRefresh && _innerProvider.Value is ITokenInvalidator tokenInvalidator)
                    {
                        tokenInvalidator.InvalidateToken();
                    }

                    _token = innerProvider.GetSecurityToken();

                    _logger.Debug("Access token refreshed, expires at: {TokenExpiry:O}", _token.ValidTo);

                    FireTokenRenewedEvent();
                }
                catch (AuthenticateException e)
                {
                    HandleAuthenticateException(e);

                    // The session state is updated first, then the wrapped inner exception is
                    // thrown in place of the AuthenticateException.
                    throw e.InnerException;
                }
                catch (SecurityTokenException e)
                {
                    HandleSecurityTokenException(e);

                    // Both catch blocks rethrow, so callers and the monitor's retry loop still see
                    // the failure.
                    throw;
                }
            }
        }

        private void HandleSecurityTokenException(SecurityTokenException e)
        {
            var sessionContext = (ISessionContext)_session;

            // Both credential timeouts lead to a credentials prompt; any other token error ends
            // the connection.
            if (e.Error == ErrorCode.TimeOutWaitingForCredentials || e.Error == ErrorCode.TimeOutWaitingForCredentialsEntry)
            {
                // If the session is already in the required state then no need to change state.
                // Although timeout exceptions do appear to be thrown more than once, resulting in multiple attempts
                // to set the state.
                if (sessionContext.State != State.RequireCredentials)
                {
                    sessionContext.ChangeState(new RequireCredentialsState(sessionContext, ConnectionStatusChangeReason.Unknown));
                }
            }
            else
            {
                sessionContext.Disconnect(false);
            }
        }

        private void HandleAuthenticateException(AuthenticateException e)
        {
            // If a previously successful login subsequently returns an invalid password result, it likely means the user has changed their
            // password and the auth token is no longer valid. We can recover from this by prompting for a new password.
            if (e.Result == AuthenticateResult.Invalid && _session.SessionInfo.State != State.Inactive &&
                _session.SessionInfo.State != State.RequireCredentials)
            {
                var sessionContext = (ISessionContext)_session;
                sessionContext.ChangeState(new RequireCredentialsState(sessionContext, ConnectionStatusChangeReason.PasswordChanged));
            }
        }

        public void StartTokenMonitor()
        {
            lock (_monitorLock)
            {
                _logger.Information("TokenMonitor: Starting token monitor.");

                if (_isMonitoring)
                {
                    _logger.Debug("TokenMonitor: Token monitor is already running.");

                    return;
                }

                // A new source is made on each start because StopTokenMonitor disposes the
                // previous one.
                _cancellationTokenSource = new CancellationTokenSource();
                var cancellationToken = _cancellationTokenSource.Token;

                _logger.Debug("TokenMonitor: Launching token monitor task.");

                // The loop runs on the thread pool and is not awaited here; _isMonitoring is set
                // inside the lock so a second start returns early.
                _monitoringTask = Task.Run(async () => await MonitorToken(cancellationToken));

                _isMonitoring = true;

                _logger.Information("TokenMonitor: Token monitor started.");
            }
        }

        public void StopTokenMonitor()
        {
            _logger.Information("TokenMonitor: Stopping token monitor.");

            lock (_monitorLock)
            {
                if (!_isMonitoring)
                {
                    _logger.Debug("TokenMonitor: Token monitor is not running.");
                    return;
                }

                _logger.Debug("TokenMonitor: Cancelling token monitor task.");

                // Cancelling wakes any pending Task.Delay in MonitorToken, which then breaks out
                // of its loop.
                _cancellationTokenSource.Cancel();

                try
                {
                    // Wait for the task to finish, handling cancellation
                    if (!_monitoringTask.Wait(TimeSpan.FromSeconds(MonitorStopTimeoutSeconds)))
                    {
                        _logger.Warning("TokenMonitor: Stop timeout after {MonitorStopTimeoutSeconds:N2} seconds; proceeding without waiting further.", MonitorStopTimeoutSeconds);
                    }
                }
                catch (AggregateException ex) when (ex.InnerException is OperationCanceledException)
                {
                    _logger.Debug("TokenMonitor: Monitor task observed cancellation during stop.");
                }
                finally
                {
                    _isMonitoring = false;
                    // Task.Dispose throws on a task that has not completed, so a task still
                    // running after the timeout is only dropped.
                    if (_monitoringTask != null && _monitoringTask.IsCompleted) _monitoringTask.Dispose(); // Clean up task
                    _monitoringTask = null;
                    _cancellationTokenSource?.Dispose(); // Clean up CancellationTokenSource
                    _cancellationTokenSource = null;

                    _logger.Information("TokenMonitor: Token monitor stopped.");
                }
            }
        }

        private async Task MonitorToken(CancellationToken cancellationToken)
        {
            int consecutiveFailures = 0;

            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    SecurityToken currentToken;
                    lock (_tokenLock)
                    {
                        currentToken = _token;
                    }

                    if (currentToken == null)
                    {
                        _logger.Debug("TokenMonitor: No token available, waiting {WaitTimeSeconds:N2} seconds.", DefaultWaitTime.TotalSeconds);
                        await Task.Delay(DefaultWaitTime, cancellationToken);
                        continue;
                    }

                    // Example: a token valid for 10 more minutes gives a wait of 9 minutes 30
                    // seconds; one with 20 seconds left gives a negative wait, so the refresh
                    // happens at once.
                    var expiresAt = currentToken.ValidTo.ToUniversalTime();
                    var expiresIn = expiresAt - _dateTimeWrapper.UtcNow;
                    var waitTime = expiresIn - TokenExpiryBuffer;

                    if (waitTime > TimeSpan.Zero)
                    {
                        _logger.Debug("TokenMonitor: Pausing for {WaitTimeSeconds:N2} seconds before next token refresh.", waitTime.TotalSeconds);
                        await Task.Delay(waitTime, cancellationToken);
                    }

                    _logger.Debug("TokenMonitor: Forcing token refresh.");
                    // Forced so that the inner provider discards its token too; reaching the next
                    // line means success, which resets the failure count.
                    RefreshToken(true);

                    consecutiveFailures = 0;
                }
                catch (OperationCanceledException)
                {
                    _logger.Debug("TokenMonitor: Token monitor task cancellation requested.");
                    break;
                }
                catch (Exception ex)
                {
                    consecutiveFailures++;
                    _logger.Error(ex, "TokenMonitor: Unhandled exception occurred during token monitoring (attempt {consecutiveFailures} in a row).", consecutiveFailures);

                    // Backoff of 5 * 2^(n-1) seconds capped at DefaultWaitTime: 5, 10, 20 and 40
                    // seconds, then 60 from the fifth failure on, since 80 exceeds the cap.
                    var retryDelay = TimeSpan.FromSeconds(Math.Min(
                        DefaultWaitTime.TotalSeconds,
                        InitialRetryDelaySeconds * Math.Pow(2, consecutiveFailures - 1)));

                    _logger.Information("TokenMonitor: Retrying after {RetryDelaySeconds:N2} seconds...", retryDelay.TotalSeconds);

                    try
                    {
                        await Task.Delay(retryDelay, cancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        _logger.Debug("TokenMonitor: Token monitor task cancellation requested during retry delay.");
                        break;
                    }
                }
            }
            _logger.Information("TokenMonitor: Token monitor task is stopping.");
        }

        /// <summary>
        /// True only when the session is already asking for credentials and the inner provider
        /// supports invalidation and has not been invalidated since; a provider without
        /// ITokenInvalidator never counts as waiting.
        /// </summary>
        private bool IsWaitingForCredentials(ISecurityTokenProvider tokenProvider) =>
            _session.SessionInfo.State == State.RequireCredentials &&
            tokenProvider is ITokenInvalidator tokenInvalidator &&
            !tokenInvalidator.IsTokenInvalidated;

        /// <summary>
        /// No buffer is applied here, so a token with one second left is still returned; only the
        /// monitor refreshes early.
        /// </summary>
        private bool TokenIsValid() =>
            _token != null && _token.ValidTo.ToUniversalTime() > _dateTimeWrapper.UtcNow;

        public void SetSession(ISession session)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));

            // The session must also implement IServiceProvider and expose an IUserRightService.
            var userRightService = ((IServiceProvider)session).GetService<IUserRightService>();
            userRightService.EnableTokenRenewal += OnEnableTokenRenewal;
            userRightService.RightsModified += OnRightsModified;
        }

        private void OnRightsModified(object sender)
        {
            if (_enableTokenRenewal)
            {
                InvalidateToken();
            }
        }

        /// <summary>
        /// Only stores the flag; it takes effect at the next RightsModified.
        /// </summary>
        private void OnEnableTokenRenewal(bool enableTokenRenewal) => _enableTokenRenewal = enableTokenRenewal;

        private void InvalidateToken()
        {
            lock (_tokenLock)
            {
                // Clearing _token makes TokenIsValid fail, and it sends the monitor into its
                // no-token wait.
                _token = null;
                if (_innerProvider.Value is ITokenInvalidator tokenInvalidator)
                {
                    tokenInvalidator.InvalidateToken();
                }
            }
        }

        /// <summary>
        /// Handlers run in a task queued to the scheduler passed to the constructor rather than
        /// inline on the thread that holds _tokenLock.
        /// </summary>
        private void FireTokenRenewedEvent() =>
            new Task(() => TokenRenewed()).Start(_taskScheduler);
    }
}
