/*
 * Adapts the application's ISecurityTokenProvider to the WCF SecurityTokenProvider contract, so
 * token requests made through the federated credential chain reach it.
 */
using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using TalraLio.Services.Factory.Interfaces;

namespace TalraLio.Services.Factory.Credentials
{
    internal class FederatedCredentialsSecurityTokenProvider : SecurityTokenProvider
    {
        private readonly ISecurityTokenProvider _innerProvider;

        public FederatedCredentialsSecurityTokenProvider(FederatedClientCredentials credentials)
        {
            _innerProvider = credentials.TokenProvider;
        }

        protected override SecurityToken GetTokenCore(TimeSpan timeout)
        {
            // The timeout is not passed on, so how long the call takes depends only on the inner
            // provider.
            return _innerProvider.GetSecurityToken();
        }
    }
}
