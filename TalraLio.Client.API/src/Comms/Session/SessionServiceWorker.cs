/*
 * Drives the client session lifecycle. StartSession must run first. It records the session info,
 * creates the sync service wrapper once, starts the server session on the given scheduler while
 * the local cache initialises, then stores module licence states. Logon then builds the user from
 * the wrapper, fetches site details, starts telemetry and updates the cached user. LogonOffline
 * does the same from the local cache alone. ReSync, PingSession, StopSession, Disconnect and
 * LogOut reuse the wrapper and session info captured earlier. The wrapper's Disconnected event is
 * forwarded as OnDisconnect.
 */
namespace TalraLio.Client.API.Comms.Session
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using TalraLio.Api.Sync.Contracts;
    using TalraLio.Client.API.Comms.Session.Helper;
    using TalraLio.Client.API.Common.Constants;
    using TalraLio.Client.API.Common.Logging;
    using TalraLio.Client.API.Data.Constants;
    using TalraLio.Client.API.Data.Model;
    using TalraLio.Client.API.Extensions;
    using TalraLio.Client.API.Logging;
    using TalraLio.Client.API.Mapping;
    using TalraLio.Client.API.Properties;
    using TalraLio.Client.API.Telemetry;
    using TalraLio.Core;
    using TalraLio.Core.Authentication;
    using TalraLio.Core.Credentials;
    using TalraLio.NetCommon;
    using TalraLio.Rest.Client.Common;
    using TalraLio.Rest.Client.Org;
    using TalraLio.Rest.Client.Org.Models;
    using TalraLio.Services.Common.Model.Headers;
    using Client.API.Model;
    using TalraLio.Client.Common.Configuration;
    using Task = System.Threading.Tasks.Task;
    using SiteData = TalraLio.Client.API.Data.Model.SiteData;

    /// <summary>
    /// Service layer for TalraLio application.
    /// </summary>
    internal class SessionServiceWorker : ISessionService, IConnectionEvents
    {
        #region FIELDS

        private readonly IClientApplication _clientApplication;
        private readonly ILogger _logger;
        private readonly ILocalCacheManager _localCacheManager;
        private readonly TaskScheduler _taskScheduler;
        private readonly IModuleAuthorizationValidator _moduleAuthorizationValidator;
        private readonly IClient _telemetryClient;
        private readonly IConfigEditor _configEditor;
        private readonly IApiClientSettingsProvider _settingsProvider;
        /// <summary>
        /// Takes "SignalR" or "WCF" and returns the wrapper for that transport.
        /// </summary>
        private readonly Func<string, ISyncServiceWrapper> _syncServiceWrapperFactory;
        /// <summary>
        /// Lazy defers creating the company service client until GetSiteDetails first needs it
        /// during Logon.
        /// </summary>
        private readonly Lazy<ICompanyServiceV1> _companyServiceProvider;

        /// <summary>
        /// Starts empty, so Logon passes an empty list when no modules were validated.
        /// </summary>
        private List<TalraLio.Client.API.Data.Model.ClientApplicationLicenceState> _localApplicationLicenceStates;

        /// <summary>
        /// Created once by StartSession and reused by every later call. Methods that need it before
        /// then throw DisconnectedException or do nothing.
        /// </summary>
        private ISyncServiceWrapper _sessionServiceWrapper;

        /// <summary>
        /// Captured by SetClientDetails only when the session user manager is also an ISessionInfo.
        /// </summary>
        private ISessionInfo _sessionInfo;

        #endregion FIELDS

        public event Action OnDisconnect;
        #region CONSTRUCTORS

        /// <summary>
        /// Initialises a new instance of the SessionServiceWorker class.
        /// </summary>
        /// <param name="clientApplication"></param>
        /// <param name="logger"></param>
        /// <param name="localCacheManager"></param>
        /// <param name="taskScheduler">The synchronization context for tasks.</param>
        /// <param name="moduleAuthorizationValidator"></param>
        /// <param name="telemetryClient"></param>
        /// <param name="configEditor"></param>
        /// <param name="settingsProvider"></param>
        /// <param name="syncServiceWrapperFactory"></param>
        /// <param name="companyServiceFactory"></param>
        public SessionServiceWorker(
            IClientApplication clientApplication,
            ILogger logger,
            ILocalCacheManager localCacheManager,
            TaskScheduler taskScheduler,
            IModuleAuthorizationValidator moduleAuthorizationValidator,
            IClient telemetryClient,
            IConfigEditor configEditor,
            IApiClientSettingsProvider settingsProvider,
            Func<string, ISyncServiceWrapper> syncServiceWrapperFactory,
            IApiClientFactory<ICompanyServiceV1> companyServiceFactory)
        {
            _clientApplication = clientApplication;
            _logger = logger?.ForContext(GetType());
            _localCacheManager = localCacheManager;
            _taskScheduler = taskScheduler;
            _moduleAuthorizationValidator = moduleAuthorizationValidator;
            _telemetryClient = telemetryClient;
            _configEditor = configEditor;
            _settingsProvider = settingsProvider;
            _syncServiceWrapperFactory = syncServiceWrapperFactory;
            _companyServiceProvider = new Lazy<ICompanyServiceV1>(companyServiceFactory.Create);

            _localApplicationLicenceStates = new List<TalraLio.Client.API.Data.Model.ClientApplicationLicenceState>();
        }

        #endregion CONSTRUCTORS

        #region PUBLIC  METHODS

        public void StartSession(ICredentials credential, ISessionUserManager sessionUserManager)
        {
            if (credential == null)
            {
                throw new ArgumentNullException(nameof(credential));
            }

            if (sessionUserManager == null)
            {
                throw new ArgumentNullException(nameof(sessionUserManager));
            }

            // Runs before the token check, so the client header and _sessionInfo are recorded even
            // when the start then fails.
            SetClientDetails(sessionUserManager);

            // Token credentials missing an access or refresh token are rejected before any
            // connection is made.
            if (IsMissingRequiredTokens(credential))
            {
                throw new DisconnectedException();
            }

            // The Disconnected handler is attached only when the wrapper is created, so repeated
            // StartSession calls do not subscribe twice.
            if (_sessionServiceWrapper == null)
            {
                var isRestTaskService = _settingsProvider.IsRestTaskService;
                _sessionServiceWrapper = _syncServiceWrapperFactory(isRestTaskService ? "SignalR" : "WCF");
                if (_sessionServiceWrapper == null)
                {
                    _logger.Error($"Failed to create session service wrapper.");
                    throw new DisconnectedException();
                }
                _sessionServiceWrapper.Disconnected += OnDisconnected;
            }

            // The task is created cold and started on _taskScheduler. DoStartSession then runs
            // there while this thread initialises the local cache. The rethrow inside the task
            // surfaces later through GetResult.
            var startSessionTask = new Task(() =>
            {
                try
                {
                    _sessionServiceWrapper.DoStartSession(credential.UserName);
                }
                catch(Exception exception)
                {
                    _logger.Error(exception, "Failed to start session.");
                    throw;
                }
            });
            startSessionTask.Start(_taskScheduler);

            // If cache initialisation throws, the exception leaves StartSession before the start
            // task is awaited.
            InitialiseLocalCache(credential);

            try
            {
                // GetAwaiter().GetResult() rethrows the task's own exception rather than an
                // AggregateException.
                startSessionTask.GetAwaiter().GetResult();

                // With no modules, the licence states keep their previous value, which is empty at
                // first.
                if (_clientApplication.Modules != null && _clientApplication.Modules.Any())
                {
                    _localApplicationLicenceStates = _moduleAuthorizationValidator.ValidateApplicationModules(_clientApplication.Modules);

                    try
                    {
                        _localCacheManager.UpdateLocalLicenceStates(_localApplicationLicenceStates);
                    }
                    catch (Exception exception)
                    {
                        _logger.Error(exception, "Unexpected error on StartSession for user: {userName}", credential.UserName);
                        throw new DisconnectedException();
                    }
                }

                _logger.Info("StartSession successful for user: {UserName}", credential.UserName);
            }
            catch (AuthorisationException ex)
            {
                _sessionServiceWrapper.DoStopSession();

                _logger.Info(ex, "Application is not licensed");
                throw new AuthenticationException(AuthenticationResult.NotAuthorised);
            }
        }

        /// <summary>
        /// Leaves an AuthenticationException from the cache as it is, and wraps any other failure
        /// as CouldNotRetrieveUserData.
        /// </summary>
        private void InitialiseLocalCache(ICredentials credential)
        {
            try
            {
                _localCacheManager.InitialiseLocalCache(credential);
            }
            catch (AuthenticationException ex)
            {
                _logger.Error(ex, "Failed to initialise local cache for user: {UserName}", credential.UserName);
                throw;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Failed to initialise local cache for user: {UserName}", credential.UserName);
                throw new AuthenticationException(AuthenticationResult.CouldNotRetrieveUserData);
            }
        }

        /// <summary>
        /// Only ITokenCredentials are checked. Other credential types always pass.
        /// </summary>
        private static bool IsMissingRequiredTokens(ICredentials credentials)
        {
            if (credentials is not ITokenCredentials tokenCredentials)
            {
                // Only applies for ITokenCredentials
                return false;
            }
            return tokenCredentials.RefreshToken == null || tokenCredentials.AccessToken == null;
        }

        public void Logon(ICredentials credentials, ISessionUserManager sessionUserManager, int locale)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            if (sessionUserManager == null)
            {
                throw new ArgumentNullException(nameof(sessionUserManager));
            }

            if (_sessionServiceWrapper == null)
            {
                throw new DisconnectedException();
            }

            try
            {
                // Uses the session info captured by StartSession, so StartSession must run first
                // with the same manager.
                UserInfo userInfo = _sessionServiceWrapper.DoLogon(credentials, _sessionInfo, locale);
                sessionUserManager.SetSessionUser(userInfo);

                // Copies the data-model licence states into API-model objects, keeping only the
                // application id and the licensed and authorised flags.
                sessionUserManager.SetLicenceStates(

                    _localApplicationLicenceStates.ConvertAll<TalraLio.Client.API.Model.ClientApplicationLicenceState>(x => new TalraLio.Client.API.Model.ClientApplicationLicenceState
                    {
                        ApplicationId = x.ApplicationId,
                        IsLicensed = x.IsLicensed,
                        IsAuthorised = x.IsAuthorised
                    }));

                // A user without a company id fails at .Value. The general catch below turns that
                // into CouldNotRetrieveUserData.
                SiteResponse siteDetails = GetSiteDetails(userInfo.CompanyId!.Value);

                _localCacheManager.UpdateSiteData(credentials, userInfo.CompanyId, siteDetails);

                // The broker address is the host of the ApiGatewayBaseAddress setting, except for
                // on-premise sites, which get an empty string.
                _telemetryClient.Init(new Configuration
                {
                    InstrumentationKey = siteDetails.InstrumentationKey,
                    SiteMode = (TalraLio.Services.Common.Model.SiteMode)siteDetails.SiteMode,
                    Application = _clientApplication.Application,
                    ApplicationVersion = _clientApplication.Version,
                    BrokerAddress = siteDetails.SiteMode != TalraLio.Rest.Client.Org.Models.SiteMode.OnPremise
                        ? new Uri(_configEditor.GetAppSetting("ApiGatewayBaseAddress")).Host
                        : string.Empty,
                    ComputerName = "Not captured"
                });

                _telemetryClient.SetSessionInfo(userInfo.CompanyId, userInfo.UserId, userInfo.UserRole);

                // The cache returns the client id, which is then written into the session user
                // already set above.
                Guid clientId = _localCacheManager.UpdateUserData(credentials, userInfo);

                sessionUserManager.SetClientId(clientId);
            }
            catch (AuthenticationException)
            {
                StopSession();
                throw;
            }
            catch (Exception exception)
            {
                _logger.Error(exception, "Failed to update local cache.");
                StopSession();
                throw new AuthenticationException(AuthenticationResult.CouldNotRetrieveUserData);
            }
        }

        /// <summary>
        /// Needs no wrapper and no server. The user and site data both come from the local cache.
        /// Company, user and role go straight into the telemetry configuration, and IsOffline is
        /// set.
        /// </summary>
        public void LogonOffline(ICredentials credentials, ISessionUserManager sessionUserManager, int locale)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            if (sessionUserManager == null)
            {
                throw new ArgumentNullException(nameof(sessionUserManager));
            }

            InitialiseLocalCache(credentials);
            UserInfo userInfo = _localCacheManager.LogonOffline(credentials, locale);

            sessionUserManager.SetSessionUser(userInfo);

            SiteData siteData = _localCacheManager.GetSiteData();

            _telemetryClient.Init(new Configuration
            {
                InstrumentationKey = siteData.InstrumentationKey,
                SiteMode = (TalraLio.Services.Common.Model.SiteMode)siteData.SiteMode,
                CompanyId = siteData.InstrumentationCompanyId,
                UserId = userInfo.UserId,
                UserRole = userInfo.UserRole,
                Application = _clientApplication.Application,
                ApplicationVersion = _clientApplication.Version,
                ComputerName = "Not captured",
                BrokerAddress = siteData.SiteMode != (int)TalraLio.Rest.Client.Org.Models.SiteMode.OnPremise ? new Uri(_configEditor.GetAppSetting("ApiGatewayBaseAddress")).Host : string.Empty,
                IsOffline = true
            });
        }

        /// <summary>
        /// Needs the wrapper created by StartSession.
        /// </summary>
        public void ReSync()
        {
            SyncTimestamps timestamps = _localCacheManager.GetSyncTimestamps();
            bool hasLocaleChanged = _localCacheManager.HasLocaleChanged();

            if (_sessionServiceWrapper.DoReSync(timestamps, _sessionInfo, hasLocaleChanged))
            {
                // The locale-changed flag is cleared only after a successful resync, so a failed
                // resync leaves it set for the next attempt.
                if (hasLocaleChanged)
                {
                    _localCacheManager.ClearLocaleChanged();
                }
            }
            else
            {
                _logger.Error("ReSync command failed. Please check that the synchronisation service is running and register correctly.");

                // A false result from the wrapper is raised as AuthenticationException
                // RegisterResyncFailed.
                throw new AuthenticationException(AuthenticationResult.RegisterResyncFailed);
            }
        }

        public void PingSession()
        {
            _sessionServiceWrapper?.DoPingSession();
        }

        public void StopSession()
        {
            try
            {
                // The finally releases the cache lock even when stopping the server session
                // throws. The outer catch then logs any failure as a warning instead of passing it
                // to callers.
                try
                {
                    _sessionServiceWrapper?.DoStopSession();
                }
                finally
                {
                    _localCacheManager.ReleaseLock();
                }
            }
            catch (Exception exception)
            {
                _logger.Warn(exception);
            }
        }

        public void Disconnect(bool gracefully)
        {
            _sessionServiceWrapper?.DoDisconnect(gracefully);
        }

        public void LogOut(ICredentials credentials)
        {
            // clear local cache only if user is logged in
            if (_sessionInfo?.UserInfo == null)
            {
                return;
            }

            _localCacheManager.ClearUserData(credentials.UserName, credentials);
        }

        #endregion PUBLIC  METHODS

        /// <summary>
        /// Blocks on the asynchronous GetSite call. Any exception, including one from the success
        /// check, is logged and becomes AuthenticationException SiteDetailsRetrievalFailed.
        /// </summary>
        private SiteResponse GetSiteDetails(Guid companyId)
        {
            try
            {
                using var response = _companyServiceProvider.Value.GetSite(companyId).GetAwaiter().GetResult();
                response.VerifySuccess(_logger, () => (ErrorCode.SiteDetailsRetrievalFailed, $"Failed to retrieve site details. Status: {response.StatusCode}, Reason: {response.ReasonPhrase}"));
                return response.Content;
            }
            catch (Exception exception)
            {
                _logger.Error(exception, Resources.SiteDetails_RetrievalFailed);
                throw new AuthenticationException(AuthenticationResult.SiteDetailsRetrievalFailed);
            }
        }

        private void SetClientDetails(ISessionUserManager sessionUserManager)
        {
            var clientDetails = new ClientDetails
            {
                Application = (int)_clientApplication.Application,
                Version = _clientApplication.Version
            };

            // Only a manager that is also an ISessionInfo supplies a session id, and this is also
            // where _sessionInfo is captured for Logon, ReSync and LogOut.
            if (sessionUserManager is ISessionInfo sessionInfo)
            {
                clientDetails.SessionId = sessionInfo.SessionId;
                _sessionInfo = sessionInfo;
            }

            sessionUserManager.SetClientDetails(clientDetails);
        }

        /// <summary>
        /// Passes the wrapper's disconnection on as the parameterless OnDisconnect event.
        /// </summary>
        protected void OnDisconnected(object sender, EventArgs args)
        {
            OnDisconnect?.Invoke();
        }
    }
}
