/*
 * Turns session manager calls into the client's authentication results. DoStartSession starts the
 * session and maps the varied WCF and security exceptions to AuthenticationException or
 * DisconnectedException. DoLogon sends a LogonCommand, throws on any non-success result, and
 * builds a UserInfo either from token claims or from the logon reply. DoReSync sends a
 * SyncCommand, and the manager's OnDisconnect is forwarded as the Disconnected event.
 */
using System;
using System.Net;
using System.Security.Claims;
using System.ServiceModel;
using System.ServiceModel.Security;
using TalraLio.Client.API.Comms.Session.Commands;
using TalraLio.Client.API.Comms.Session.Helper;
using TalraLio.Client.API.Comms.Session.Responses;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Synchronisation;
using TalraLio.Client.API.Telemetry;
using TalraLio.Client.API.Wrappers;
using TalraLio.Core;
using TalraLio.Core.Authentication;
using TalraLio.Core.Credentials;
using ICredentials = TalraLio.Core.Credentials.ICredentials;

namespace TalraLio.Client.API.Comms.Session
{
    internal class SessionServiceWrapper : ISyncServiceWrapper
    {
        private readonly ISessionServiceManager _sessionServiceManager;
        private readonly IClientApplication _clientApplication;
        private readonly IClient _telemetryClient;
        private readonly ILogger _logger;

        public event EventHandler Disconnected;

        public SessionServiceWrapper(ISessionServiceManager sessionServiceManager, IClientApplication clientApplication, IClient telemetryClient,
            ILogger logger)
        {
            _sessionServiceManager = sessionServiceManager ?? throw new ArgumentNullException(nameof(sessionServiceManager));
            _clientApplication = clientApplication ?? throw new ArgumentNullException(nameof(clientApplication));
            _logger = logger?.ForContext(typeof(SyncServiceWrapper)) ?? throw new ArgumentNullException(nameof(logger));
            _telemetryClient = telemetryClient ?? throw new ArgumentNullException(nameof(telemetryClient));

            _sessionServiceManager.OnDisconnect += () => OnDisconnected();
        }

        private void OnDisconnected()
        {
            // Does nothing when nobody has subscribed to Disconnected.
            Disconnected?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// The inner try turns custom authentication faults into new exceptions, and those fall
        /// through to the outer catches. A converted FailedToConnectToServices becomes
        /// DisconnectedException, other AuthenticationExceptions are logged and rethrown, and an
        /// unparseable fault reaches the general catch. The outer catches run in order, so a
        /// MessageSecurityException or SecurityNegotiationException is mapped before the catch-all.
        /// </summary>
        public void DoStartSession(string username)
        {
            try
            {
                try
                {
                    _sessionServiceManager.StartSession();
                }
                // When the security broker is in debug mode, the security token is sent as a fault with a custom XML body.
                catch (FaultException ex) when (FaultIsCustomAuthenticationFailure(ex))
                {
                    throw ProcessCustomFaultException(ex);
                }
                // In other environments, the security token failure provides its fault in the inner exception.
                catch (MessageSecurityException ex) when (ex.InnerException is FaultException faultEx && FaultIsCustomAuthenticationFailure(faultEx))
                {
                    throw ProcessCustomFaultException(faultEx);
                }
            }
            catch (AuthenticationException authenticationException)
            {
                if (authenticationException.Result == AuthenticationResult.FailedToConnectToServices)
                {
                    _logger.Error(authenticationException, "STS Failed to connect to services for user: " + username);
                    throw new DisconnectedException();
                }

                _logger.Info(authenticationException, $"User credentials rejected on StartSession for user: {username}, reason: {authenticationException.Result:G}");

                throw;
            }
            catch (MessageSecurityException ex)
            {
                // Causes by an Audience URI mismatches, can no sensibly handle that except to re-logon, my hope it that a relogon will reload the config it's mismatch resolved
                if (ex.InnerException is FaultException exception)
                {
                    _logger.Error(exception);

                    // Only sender faults are mapped by subcode: FailedAuthentication and
                    // InvalidSecurityToken give STSInvalidSecurityToken, and every other subcode
                    // gives FailedToConnectToSecurityBroker. Receiver faults and exceptions
                    // without an inner fault end as CredentialsRejected.
                    if (exception.Code.IsSenderFault)
                    {
                        switch (exception.Code.SubCode.Name)
                        {
                            case "FailedAuthentication":
                            case "InvalidSecurityToken":
                                throw new AuthenticationException(AuthenticationResult.STSInvalidSecurityToken);
                            case "InvalidSecurity":
                                throw new AuthenticationException(AuthenticationResult.FailedToConnectToSecurityBroker);
                            default:
                                throw new AuthenticationException(AuthenticationResult.FailedToConnectToSecurityBroker);
                        }
                    }
                }

                _logger.Info(ex, $"User credentials rejected on StartSession for user: {username}");
                throw new AuthenticationException(AuthenticationResult.CredentialsRejected);
            }
            catch (SecurityNegotiationException ex)
            {
                // A TLS trust failure gives CertificateProblem, an inner InvalidOperationException
                // gives STSAuthenticationFailure, and anything else gives CredentialsRejected.
                if (ex.InnerException is WebException webEx && webEx.Status == WebExceptionStatus.TrustFailure)
                {
                    throw new AuthenticationException(AuthenticationResult.CertificateProblem);
                }

                if (ex.InnerException is InvalidOperationException)
                {
                    throw new AuthenticationException(AuthenticationResult.STSAuthenticationFailure);
                }
                _logger.Info(ex, $"Security negotiation failed on Start Session for user: {username}");
                throw new AuthenticationException(AuthenticationResult.CredentialsRejected);
            }
            catch (TimeoutException ex)
            {
                _logger.Error(ex, "Please check that the security broker and STS addresses are correct in the client configuration file");
                throw new DisconnectedException();
            }
            catch (EndpointNotFoundException ex)
            {
                _logger.Error(ex, "Please check that the security broker and STS addresses are correct in the client configuration file");
                throw new DisconnectedException();
            }
            catch (Exception ex)
            {
                _logger.Error(ex, $"Unexpected error on StartSession for user: {username}");

                // Of all results, only ServerPasswordUpdateRequired becomes an
                // AuthenticationException; every other unexpected error is reported as a
                // disconnection.
                var authenticateResult = ex.GetAuthenticateResult();
                switch (authenticateResult)
                {
                    case AuthenticateResult.ServerPasswordUpdateRequired:
                        throw new AuthenticationException(AuthenticationResult.ServerPasswordChange);
                    default:
                        throw new DisconnectedException();
                }
            }
        }

        /// <summary>
        /// Returns the fault itself when its message does not deserialise, or when its error code
        /// does not parse as an AuthenticateResult. Enum.TryParse also accepts numeric text, so an
        /// undefined number such as "99" parses and lands in the default CredentialsRejected. Names
        /// do not carry over one-to-one: NotSupported becomes Locked, and
        /// LicenceAuthenticationFailed becomes ChangeCredentials.
        /// </summary>
        private static Exception ProcessCustomFaultException(FaultException ex)
        {
            var failure = XmlUtilities.Deserialise<AuthenticationFailure>(ex.Message);
            if (failure == null)
            {
                return ex;
            }

            if (!Enum.TryParse(failure.ErrorCode.ToString(), true, out AuthenticateResult authenticateResult))
            {
                return ex;
            }

            switch (authenticateResult)
            {
                case AuthenticateResult.FailedToConnectToServices:
                    return new AuthenticationException(AuthenticationResult.FailedToConnectToServices);
                case AuthenticateResult.NotSupported:
                    return new AuthenticationException(AuthenticationResult.Locked);
                case AuthenticateResult.ServiceRestartRequired:
                    return new AuthenticationException(AuthenticationResult.ServiceRestartRequired);
                case AuthenticateResult.LicenceAuthenticationFailed:
                    return new AuthenticationException(AuthenticationResult.ChangeCredentials);
                case AuthenticateResult.ServerPasswordUpdateRequired:
                    return new AuthenticationException(AuthenticationResult.ServerPasswordChange);
                default:
                    return new AuthenticationException(AuthenticationResult.CredentialsRejected);
            }
        }

        /// <summary>
        /// Used in catch filters; any error while checking gives false, so the catch is skipped and
        /// the original exception keeps propagating.
        /// </summary>
        private static bool FaultIsCustomAuthenticationFailure(FaultException faultException)
        {
            try
            {
                return XmlUtilities.CanDeserialise<AuthenticationFailure>(faultException.Message);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The server logon has to succeed even for token logons, whose user details then come from
        /// the token's claims. A failure is raised here, because DoLogonCommand reports problems
        /// through Result instead of throwing.
        /// </summary>
        public UserInfo DoLogon(ICredentials credentials, ISessionInfo sessionInfo, int locale)
        {
            UserInfo userInfo = null;

            // Do the client/server logon process, this has to occur to complete the authentication process
            var response = DoLogonCommand(locale, _clientApplication.FullName, sessionInfo);
            if (response.Result != AuthenticationResult.Succeeded)
            {
                throw new AuthenticationException(response.Result);
            }

            if (IsOpenIDConnectLogon(credentials))
            {
                // Use the users claims to create our session user
                var user = ((ITokenCredentials)credentials).User;
                userInfo = UserInfoHelper.ToUserInfo(user, locale);
            }
            else
            {
                // Otherwise use the logon response user information.
                userInfo = new UserInfo
                {
                    UserId = response.UserId,
                    UserName = credentials.UserName,
                    CompanyId = response.CompanyId,
                    UserRole = response.UserRole,
                    Locale = locale
                };
            }

            return userInfo;
        }

        /// <summary>
        /// The response is created up front so that the catch block has an object to record a
        /// failure result on. The client application's full name is sent as the version.
        /// </summary>
        private ILogonResponse DoLogonCommand(int locale, string version, ISessionInfo sessionInfo)
        {
            ILogonResponse response = new LogonResponse();
            try
            {
                var cmd = new LogonCommand { Locale = locale, Version = version };

                response = (ILogonResponse)_sessionServiceManager.DoCommand(cmd);
                if (response.Result != AuthenticationResult.Succeeded)
                {
                    _logger.Warn($"LogonCommand returned non-success response: {response.Result}");
                }
            }
            catch (Exception ex)
            {
                // CommandException is checked first because it is itself a DisconnectedException.
                // A disconnect seen in the RequireCredentials state is reported as
                // ServerPasswordChange. Every caught exception is sent to telemetry.
                if (ex is CommandException)
                {
                    _logger.Error(ex, "Command exception on LogonCommand");
                    response.Result = AuthenticationResult.CredentialsRejected;
                }
                else if (ex is DisconnectedException)
                {
                    _logger.Warn(ex, "Disconnected exception on LogonCommand");
                    if (sessionInfo != null && sessionInfo.State == States.State.RequireCredentials)
                    {
                        response.Result = AuthenticationResult.ServerPasswordChange;
                    }
                    else
                    {
                        response.Result = AuthenticationResult.FailedToConnectToServices;
                    }
                }
                else
                {
                    _logger.Error(ex, "Unexpected exception on LogonCommand");
                    response.Result = AuthenticationResult.FailedToConnectToServices;
                }
                _telemetryClient.TrackException(ex);
            }

            return response;
        }

        public void DoStopSession()
        {
            _sessionServiceManager.StopSession();
        }

        public bool DoReSync(SyncTimestamps timestamps, ISessionInfo a, bool localeChanged)
        {
            var cmd = new SyncCommand(timestamps, localeChanged);
            // DoCommand failures are not caught here, so a disconnect or a reply that fails to
            // load reaches the caller as an exception.
            return _sessionServiceManager.DoCommand(cmd).Successful;
        }

        /// <summary>
        /// True only for token credentials that carry a user.
        /// </summary>
        private static bool IsOpenIDConnectLogon(ICredentials credentials)
        {
            var tokenCredentials = credentials as ITokenCredentials;
            if (tokenCredentials != null)
            {
                return (tokenCredentials.User != null);
            }

            return false;
        }

        public void DoDisconnect(bool graceful)
        {
            // Passing false aborts the channel instead of closing it.
            _sessionServiceManager.Close(graceful);
        }
        
        /// <summary>
        /// Only InvalidOperationException, ObjectDisposedException among them, is converted; other
        /// exceptions from the ping propagate unchanged, after the manager has already closed the
        /// session.
        /// </summary>
        public void DoPingSession()
        {
            try
            {
                _sessionServiceManager.PingSession();
            }
            catch (InvalidOperationException ex)
            {
                _logger.Error(ex, "Failed to establish connection with server.");
                // For ease of standardisation we'll transform it to a disconnected exception.
                throw new DisconnectedException("Session ping failed.", ex);
            }
        }
        
    }
}
