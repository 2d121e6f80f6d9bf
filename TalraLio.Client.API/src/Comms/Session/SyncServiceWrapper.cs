/*
 * Adapts ISyncServiceManager to the wrapper interface used by SessionServiceWorker. Start, stop,
 * disconnect and ping go straight to the manager. Logon checks that the session has started, then
 * builds the user from the credentials. Resync turns cached timestamps into UTC values and blocks
 * until the sync finishes. The manager's disconnect notification, subscribed once in the
 * constructor, is raised again as Disconnected.
 */
namespace TalraLio.Client.API.Comms.Session
{
    using System;
    using System.IdentityModel.Tokens.Jwt;
    using System.Security.Claims;
    using TalraLio.Api.Sync.Contracts;
    using TalraLio.Client.API.Comms.Session.Helper;
    using TalraLio.Client.API.Common.Logging;
    using TalraLio.Client.API.Data.Model;
    using TalraLio.Client.API.Logging;
    using TalraLio.Core.Authentication;
    using TalraLio.Core.Credentials;

    internal class SyncServiceWrapper : ISyncServiceWrapper
    {
        private readonly ISyncServiceManager _syncServiceManager;
        private readonly IClientApplication _clientApplication;
        private readonly ILogger _logger;
        private readonly JwtSecurityTokenHandler _tokenHandler = new();

        public event EventHandler Disconnected;


        public SyncServiceWrapper(
            ISyncServiceManager syncServiceManager,
            IClientApplication clientApplication,
            ILogger logger)
        {
            
              _syncServiceManager = syncServiceManager ?? throw new ArgumentNullException(nameof(syncServiceManager));
            _clientApplication = clientApplication ?? throw new ArgumentNullException(nameof(clientApplication));
            // The logger is tagged with this type, and a null logger throws ArgumentNullException.
            _logger = logger?.ForContext(typeof(SyncServiceWrapper)) ?? throw new ArgumentNullException(nameof(logger));

            _syncServiceManager.OnDisconnect += OnDisconnected;
        }

        public void DoStartSession(string username)
        {
            try
            {
                _syncServiceManager.StartSession();
            }
            catch (Exception ex)
            {
                // Any start failure is logged with its details, and the caller only receives
                // DisconnectedException.
                _logger.Error(ex, $"Failed to establish connection with server.");
                throw new DisconnectedException();
            }
        }


        public UserInfo DoLogon(
            ICredentials credentials, ISessionInfo sessionInfo, int locale)
        {
            if (!_syncServiceManager.IsSessionStarted())
            {
                throw new AuthenticationException(AuthenticationResult.SessionNotStarted);
            }

            // The credentials must be ITokenCredentials, or the cast throws InvalidCastException.
            var tokenCredentials = (ITokenCredentials)credentials;
            // A ClaimsPrincipal on the credentials takes precedence. Only without one are the
            // access token's claims read.
            if (tokenCredentials.User != null)
            {
                ClaimsPrincipal user = tokenCredentials.User;
                return UserInfoHelper.ToUserInfo(user, locale);
            }

            var accessToken = _tokenHandler.ReadJwtToken(tokenCredentials.AccessToken);
            return UserInfoHelper.ToUserInfo(accessToken, locale);
        }

        public void DoStopSession() => _syncServiceManager.StopSession();

        public bool DoReSync(SyncTimestamps timestamps, ISessionInfo sessionInfo, bool localeChanged)
        {
            try
            {
                // Missing timestamps give a timestamp of 0, a last resync of
                // DateTimeOffset.MinValue and no last full refresh. Present values are treated as
                // UTC, with a zero offset.
                var ts = timestamps?.Timestamp ?? 0L;
                var lastResync = timestamps?.LastResync != null ? new(timestamps.LastResync, TimeSpan.Zero) : DateTimeOffset.MinValue;
                var lastFullRefresh = timestamps?.LastFullRefresh.HasValue == true ? new DateTimeOffset(timestamps.LastFullRefresh!.Value, TimeSpan.Zero) : (DateTimeOffset?)null;
                // Blocks until the asynchronous sync completes, so the caller learns of success or
                // failure before ReSync returns.
                _syncServiceManager.StartSync(sessionInfo.UserInfo, _clientApplication.SemanticVersion, ts, lastFullRefresh, lastResync, localeChanged).GetAwaiter().GetResult();
                return true;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "An error occurred during resync.");
            }

            // Failures are logged and reported as false rather than thrown.
            // SessionServiceWorker.ReSync turns false into RegisterResyncFailed.
            return false;
        }

        public void DoDisconnect(bool graceful) => _syncServiceManager.StopSession();

        public void DoPingSession() => _syncServiceManager.PingSession();

        private void OnDisconnected()
        {
            Disconnected?.Invoke(this, EventArgs.Empty);
        }
    }
}
