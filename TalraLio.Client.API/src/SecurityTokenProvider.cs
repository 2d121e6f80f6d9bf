/*
 * Caches a security token from an inner provider, which the factory creates lazily from the
 * credentials provider, and returns it until its expiry passes. One lock guards the cached token
 * so fetching and invalidating do not interleave. A credentials change, or a rights change while
 * renewal is enabled, clears the cache and invalidates the inner provider's token too. SetSession
 * must run before GetSecurityToken, whose failures move the session to the require-credentials
 * state or disconnect it.
 */
using System;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Tokens;
using TalraLio.Client.Common.Configuration;
using TalraLio.Core;
using TalraLio.Core.Credentials;
using TalraLio.Services.Factory.Interfaces;

namespace TalraLio.Client.API
{
    using System.IdentityModel.Tokens;
    using System.Threading.Tasks;
    using TalraLio.Services.Common;
    using Common.Wrappers;

    internal class SecurityTokenProvider : ISecurityTokenManager, ISecurityTokenProvider
    {
        private readonly ISecurityTokenProviderFactory _tokenProviderFactory;
        private readonly ICredentialsProvider _credentialsProvider;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly TaskScheduler _taskScheduler;
        private readonly Lazy<ISecurityTokenProvider> _innerProvider;
        private readonly object _lock = new object();
        /// <summary>
        /// Set by the user right service's EnableTokenRenewal event; while false, RightsModified
        /// keeps the cached token.
        /// </summary>
        private bool _enableTokenRenewal;
        private ISession _session;
        private SecurityToken _token;
        public event Action TokenRenewed = () => { };

        public SecurityTokenProvider(ISecurityTokenProviderFactory tokenProviderFactory,
                                     ICredentialsProvider credentialsProvider,
                                     IDateTimeWrapper dateTimeWrapper,
                                     TaskScheduler taskScheduler)
        {
            _tokenProviderFactory = tokenProviderFactory;
            _credentialsProvider = credentialsProvider;
            _dateTimeWrapper = dateTimeWrapper;
            _taskScheduler = taskScheduler;

            _credentialsProvider.CredentialsChanged += (s, e) => InvalidateToken();
            // The factory runs on first use, which may be a token request or an invalidation.
            _innerProvider = new Lazy<ISecurityTokenProvider>(() => _tokenProviderFactory.Create(_credentialsProvider));
        }

        public SecurityToken GetSecurityToken()
        {
            lock (_lock)
            {
                if (TokenIsValid()) return _token;

                var provider = _innerProvider.Value;

                // When the session already waits for credentials and the inner provider's token
                // has not been invalidated, no fetch is tried and the caller gets a
                // credentials-required error.
                if (IsWaitingForCredentials(provider)) throw new SecurityTokenException(ErrorCode.BH_TOKEN_CREDENTIALS_REQUIRED);
                
                try
                {
                    _token  = provider.GetSecurityToken();
                    // Subscribers run as a task queued on the given scheduler, not inside this
                    // lock.
                    FireTokenRenewedEvent();
                    return _token;
                }
                catch (AuthenticateException ex)
                {
                    // A password that must change sends the session to require credentials unless
                    // it is disconnected or already waiting; every AuthenticateException then
                    // rethrows its inner exception.
                    if (ex.Result == AuthenticateResult.PasswordMustChange)
                    {
                        if (_session.SessionInfo.State != State.Disconnected &&
                            _session.SessionInfo.State != State.RequireCredentials)
                        {
                            (_session as ISessionContext)?.ChangeState(new RequireCredentialsState((ISessionContext)_session, ConnectionStatusChangeReason.PasswordChanged));
                        }
                    }
                    throw ex.InnerException;
                }
                catch (SecurityTokenException tokenException)
                {
                    ISessionContext sessionContext = (ISessionContext)_session;
                    // Missing or rejected credentials ask the session for new ones, any other
                    // token error disconnects it, and the original exception is rethrown either
                    // way.
                    if (tokenException.Error == ErrorCode.BH_TOKEN_CREDENTIALS_REQUIRED ||
                        tokenException.Error == ErrorCode.BH_TOKEN_INVALID_CREDENTIALS)
                    {
                        if (sessionContext.State != State.RequireCredentials)
                        {
                            sessionContext.ChangeState(new RequireCredentialsState(sessionContext, ConnectionStatusChangeReason.Unknown));
                        }
                    }
                    else
                    {
                        sessionContext.Disconnect(false);
                    }
                    throw;
                }
            }
        }

        private bool IsWaitingForCredentials(ISecurityTokenProvider tokenProvider)
        {
            return _session.SessionInfo.State == State.RequireCredentials &&
                   tokenProvider is ITokenInvalidator tokenInvalidator &&
                   !tokenInvalidator.IsTokenInvalidated;
        }

        private bool TokenIsValid()
        {
            // Compares in UTC against the wrapper's clock; a token whose ValidTo equals the
            // current time already counts as expired.
            return (_token != null && _token.ValidTo.ToUniversalTime() > _dateTimeWrapper.UtcNow);
        }

        public void SetSession(ISession session)
        {
            _session = session;

            if (session == null) throw new ArgumentNullException(nameof(session));

            // The session must also be an IServiceProvider offering the user right service, whose
            // events drive renewal and invalidation.
            var rightsService = ((IServiceProvider)session).GetService<IUserRightService>();
            rightsService.EnableTokenRenewal += OnEnableTokenRenewal;
            rightsService.RightsModified += OnRightsModified;
        }

        private void OnRightsModified(object sender)
        {
            if (_enableTokenRenewal)
            {
                InvalidateToken();
            }
        }

        private void OnEnableTokenRenewal(bool enableTokenRenewal)
        {
            _enableTokenRenewal = enableTokenRenewal;
        }

        private void InvalidateToken()
        {
            lock (_lock)
            {
                _token = null;
                // Inner providers implementing ITokenInvalidator are invalidated as well;
                // IsWaitingForCredentials reads their IsTokenInvalidated state.
                if (_innerProvider.Value is ITokenInvalidator)
                {
                    (_innerProvider.Value as ITokenInvalidator).InvalidateToken();
                }
            }
        }

        private void FireTokenRenewedEvent()
        {
            new Task(() => TokenRenewed()).Start(_taskScheduler);
        }
    }
}
