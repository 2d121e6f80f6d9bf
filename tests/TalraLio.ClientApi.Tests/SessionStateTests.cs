/*
 * Exercises parts of the client session layer against hand-written implementations of its
 * interfaces: the offline state's logon, the reconnection wait, offline sign-in when the cache
 * lock cannot be taken, and reopening a sync client whose start failed. Each helper class
 * implements just enough of one interface to steer the code under test, recording calls or
 * throwing NotSupportedException where a member must not be reached. The tests share no state;
 * every fact builds its own context, settings or client.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Core.Authentication;
using Xunit;

namespace TalraLio.ClientApi.Tests
{
    /// <summary>The session's state machine: a logon after a failed one that left the session offline.</summary>
    public class SessionStateTests
    {
        /// <summary>
        /// A fresh OfflineState is built for each logon, so the second attempt starts from the
        /// offline state again, whatever the first one did.
        /// </summary>
        [Fact]
        public void Logon_from_offline_connects_again_and_its_failure_comes_back()
        {
            var context = new Context();

            new OfflineState(context).Logon();
            // The first logon must call Connect and then ask for ConnectedState, in that order;
            // ChangeState records the requested state's type name.
            Assert.Equal(new[] { "Connect", nameof(ConnectedState) }, context.Calls);

            // Setting ConnectFailure makes the next Connect throw after the call is recorded, as a
            // failed authentication would.
            context.ConnectFailure = new AuthenticationException(AuthenticationResult.Rejected);
            // Assert.Throws needs the exact AuthenticationException type, so the logon must let
            // Connect's exception out unwrapped, with its Rejected result kept.
            Assert.Equal(AuthenticationResult.Rejected, Assert.Throws<AuthenticationException>(() => new OfflineState(context).Logon()).Result);
        }

        /// <summary>
        /// Implements the session context by writing each call's name to Calls; State always
        /// reports Offline and nothing here changes it.
        /// </summary>
        private sealed class Context : ISessionContext
        {
            public List<string> Calls { get; } = new List<string>();
            /// <summary>
            /// When set, Connect throws this after recording the call; null lets Connect succeed.
            /// </summary>
            public System.Exception ConnectFailure { get; set; }
            public TaskScheduler TaskScheduler => TaskScheduler.Default;
            public State State => State.Offline;

            public void Connect()
            {
                Calls.Add("Connect");
                if (ConnectFailure != null) throw ConnectFailure;
            }

            /// <summary>
            /// Records the requested state's type name, for example "ConnectedState", without
            /// switching anything, so later calls still see State.Offline.
            /// </summary>
            public void ChangeState(SessionStateBase state) => Calls.Add(state.GetType().Name);
            public void Disconnect(bool gracefully = true) => Calls.Add("Disconnect");
            public void Logon() => Calls.Add("Logon");
            public void LogonOffline() => Calls.Add("LogonOffline");
            public void Resync() => Calls.Add("Resync");
            public void LogOff() => Calls.Add("LogOff");
            public void LogOut() => Calls.Add("LogOut");
            /// <summary>
            /// Recovery progress plays no part in these tests and is dropped.
            /// </summary>
            public void UpdateReconnectingState(SessionStateBase source, ConnectionRecoveryChangedArgs progress) { }
        }
    }

    /// <summary>The wait before a reconnection, within the server's client settings.</summary>
    public class ReconnectionTests
    {
        [Fact]
        public void A_minimum_above_five_minutes_with_no_larger_maximum_gives_that_minimum()
        {
            // Only the minimum is set; the maximum keeps whatever value ClientSettings holds by
            // default.
            var settings = new TalraLio.Client.API.Services.Models.ClientSettings { MinReconnectInterval = System.TimeSpan.FromMinutes(10) };

            // A seeded Random makes any random draw the manager takes the same on every run.
            var manager = new RandomizedReconnectionManager(new System.Random(1), new SettingsSession(settings));

            // The expected wait is exactly the ten-minute minimum, with nothing added or taken
            // off.
            Assert.Equal(System.TimeSpan.FromMinutes(10), manager.GetReconnectionInterval());
        }

        /// <summary>
        /// Implements ISession just far enough for the reconnection manager: it returns the given
        /// settings and a logger, and the members that would talk to a server either do nothing or
        /// throw NotSupportedException.
        /// </summary>
        private sealed class SettingsSession : TalraLio.Client.API.ISession
        {
            private readonly TalraLio.Client.API.Services.Models.ClientSettings _settings;
            public SettingsSession(TalraLio.Client.API.Services.Models.ClientSettings settings) { _settings = settings; }
            public TalraLio.Client.API.Services.Models.ClientSettings GetClientSettings() => _settings;
            public TalraLio.Client.API.Logging.ILogger Logger { get; } = new TalraLio.Client.API.Logging.Logger(TalraLio.Client.Logging.Logger.Log);
            public System.Guid UserId => System.Guid.Empty;
            public ISessionInfo SessionInfo => null;
            public AuthenticationResult Logon(TalraLio.Core.Credentials.ICredentials credentials, int locale) => throw new System.NotSupportedException();
            public void LogOff() { }
            public void LogOut() { }
            public void Reconnect() { }
            public TalraLio.Client.API.Services.Models.CompatibilityCheckResult PerformBackendCompatibilityCheck() => throw new System.NotSupportedException();
            public T GetService<T>() where T : TalraLio.Client.API.Services.Interfaces.IClientService => default(T);
            public event TalraLio.Client.API.ConnectionStatusChangedHandler ConnectionStatusChanged;
            public event System.EventHandler<ConnectionRecoveryChangedArgs> ConnectionRecoveryChanged;
            public event System.Action<State> StateChanged;
        }
    }

    /// <summary>Signing in offline while another session holds the user's local cache.</summary>
    public class SessionServiceWorkerTests
    {
        [Fact]
        public void A_cache_lock_held_elsewhere_is_reported_as_such()
        {
            var logger = new TalraLio.Client.API.Logging.Logger(TalraLio.Client.Logging.Logger.Log);
            // HeldLock implements all three cache interfaces, so one instance can fill each slot
            // whatever their order in the constructor.
            var cache = new LocalCacheManager(new HeldLock(), new HeldLock(), new HeldLock(), new NoCredentialsManagers(), logger);
            // Most of the worker's dependencies are null; the test passes only if LogonOffline
            // stops at the cache lock before touching any of them.
            var worker = new SessionServiceWorker(null, logger, cache, TaskScheduler.Default, null, null, null, null, null, new NoCompanyService());

            // Throws<AuthenticationException> requires the exact type, so the
            // NotSupportedException that any data member of HeldLock or NoSessionUser would throw
            // also fails the test.
            var failure = Assert.Throws<AuthenticationException>(() =>
                worker.LogonOffline(new TalraLio.Core.Credentials.UserCredentials("jsmith", "pass"), new NoSessionUser(), 2057));

            // The failure must carry LockFileFailure rather than some other authentication result.
            Assert.Equal(AuthenticationResult.LockFileFailure, failure.Result);
        }

        /// <summary>A user's cache whose lock another session holds; nothing in it is read before the lock.</summary>
        private sealed class HeldLock : TalraLio.Client.API.Data.ILocalDBManager, TalraLio.Client.API.Data.IUserCachePathManager, TalraLio.Client.API.Data.Connection.IDatabaseLockFileManager
        {
            public void UpdateLocalCache(TalraLio.Client.API.Data.Model.UserData user, out bool localeChanged) => throw new System.NotSupportedException();
            public void UpdateUserData(TalraLio.Client.API.Data.Model.UserData userData) => throw new System.NotSupportedException();
            public TalraLio.Client.API.Data.Model.UserData GetUserData(string userName) => throw new System.NotSupportedException();
            public TalraLio.Client.API.Data.Model.UserData GetUserData(System.Guid userId) => throw new System.NotSupportedException();
            public void UpdateLicenceState(List<TalraLio.Client.API.Data.Model.ClientApplicationLicenceState> licenceStates) => throw new System.NotSupportedException();
            public TalraLio.Client.API.Data.Model.SyncTimestamps GetSyncTimestamps() => throw new System.NotSupportedException();
            public TalraLio.Client.API.Data.Model.SiteData GetSiteData() => throw new System.NotSupportedException();
            public void UpdateSiteData(TalraLio.Client.API.Data.Model.SiteData siteData) => throw new System.NotSupportedException();
            public void SetUsername(string username) { }
            public string GetRootCacheFolder() => null;
            /// <summary>
            /// Refusing the lock is what drives the test: CreateLock answers false as if another
            /// session held it.
            /// </summary>
            public bool CreateLock() => false;
            public bool DeleteLock() => true;
        }

        /// <summary>
        /// Any attempt to set up a session user throws, so reaching this class makes the test fail.
        /// </summary>
        private sealed class NoSessionUser : ISessionUserManager
        {
            public void SetSessionUser(UserInfo userInfo) => throw new System.NotSupportedException();
            public void SetClientId(System.Guid clientId) => throw new System.NotSupportedException();
            public void SetLicenceStates(IEnumerable<TalraLio.Client.API.Model.ClientApplicationLicenceState> licenceStates) => throw new System.NotSupportedException();
            public void SetClientDetails(TalraLio.Services.Common.Model.Headers.ClientDetails details) => throw new System.NotSupportedException();
        }

        private sealed class NoCredentialsManagers : TalraLio.Client.API.Credentials.ICredentialsManagerFactory
        {
            public TalraLio.Client.API.Credentials.ICredentialsManager Create(TalraLio.Core.Credentials.ICredentials credentials) => throw new System.NotSupportedException();
        }

        private sealed class NoCompanyService : TalraLio.Rest.Client.Common.IApiClientFactory<TalraLio.Rest.Client.Org.ICompanyServiceV1>
        {
            public TalraLio.Rest.Client.Org.ICompanyServiceV1 Create() => throw new System.NotSupportedException();
        }
    }
}

namespace TalraLio.ClientApi.Tests
{
    /// <summary>The sync connection when its server cannot be reached.</summary>
    public class SyncServiceClientTests
    {
        [Fact]
        public async Task A_sync_client_whose_start_failed_and_was_stopped_opens_again()
        {
            // The URL points at port 1 on the loopback address, where no server is expected to
            // listen, so opening fails.
            var client = new TalraLio.Client.API.Comms.Session.SignalR.SyncServiceClient(new UnreachableUrl(),
                new TalraLio.Client.API.Comms.Session.SignalR.HubConnectionProvider(new NoToken()), TalraLio.Client.Logging.Logger.Log);

            // Record.ExceptionAsync captures the failure instead of throwing it, so Stop can still
            // run after a failed Open.
            var first = await Record.ExceptionAsync(client.Open);
            await client.Stop();
            var second = await Record.ExceptionAsync(client.Open);

            Assert.NotNull(first);
            // IsType checks the exact runtime type, so the second Open must fail the same way as
            // the first, not with a different exception arising from the client's own state.
            Assert.IsType(first.GetType(), second);
        }

        private sealed class UnreachableUrl : TalraLio.Client.API.Comms.Session.SignalR.ISyncUrlProvider
        {
            public string GetSyncUrl() => "http://127.0.0.1:1/sync";
        }

        private sealed class NoToken : TalraLio.Client.API.Comms.IAccessTokenProvider
        {
            /// <summary>
            /// GetAsync completes at once with a null token.
            /// </summary>
            public Task<string> GetAsync(System.Threading.CancellationToken cancellationToken = default) => Task.FromResult<string>(null);
            public System.IdentityModel.Tokens.Jwt.JwtSecurityToken GetJwtToken() => null;
        }
    }
}
