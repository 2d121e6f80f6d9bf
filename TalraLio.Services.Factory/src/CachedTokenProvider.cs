/*
 * Caches the security token from the base token provider and reuses it until it expires, so the
 * issuer is only asked again when no token is held or the held one has passed its ValidTo. A
 * CredentialsChanged event on the service factory drops the cached token, so the next call fetches
 * a fresh one.
 */
using System;
using System.IdentityModel.Tokens;
using System.ServiceModel.Security;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Wrappers;

namespace TalraLio.Services.Factory
{
    public class CachedTokenProvider : TokenProvider
    {
        private readonly IDateTimeWrapper _dateTimeWrapper;

        private SecurityToken _securityToken;

        public CachedTokenProvider(IServiceFactory<IWSTrustChannelContract> serviceFactory, IDateTimeWrapper dateTimeWrapper)
            : base(serviceFactory)
        {
            _dateTimeWrapper = dateTimeWrapper;
            ServiceFactory.CredentialsChanged += OnCredentialsChanged;
        }

        public CachedTokenProvider(IServiceFactory<IWSTrustChannelContract> serviceFactory, IDateTimeWrapper dateTimeWrapper, SecurityToken actAsToken) 
            : base(serviceFactory, actAsToken)
        {
            _dateTimeWrapper = dateTimeWrapper;
            ServiceFactory.CredentialsChanged += OnCredentialsChanged;
        }

        private void OnCredentialsChanged(object sender, EventArgs e)
        {
            ClearToken();
        }

	    public override object GetToken()
	    {
		    return GetSecurityToken();
	    }

        public override SecurityToken GetSecurityToken()
        {
            // Refresh when nothing is cached or the token has expired. ValidTo is converted to UTC
            // before it is compared with the wrapper's UtcNow, so a token valid until 10:00 UTC is
            // reused at 09:59 and replaced at 10:01.
            if (_securityToken == null || _securityToken.ValidTo.ToUniversalTime() < _dateTimeWrapper.UtcNow)
            {
                _securityToken = base.GetSecurityToken();
            }

            return _securityToken;
        }

        protected void ClearToken()
        {
            _securityToken = null;
        }
    }
}
