/*
 * Chooses a token provider by credential kind: token-based credentials get the OpenId provider,
 * and any others get the WS-Trust provider. The dependencies are held only to pass them on to the
 * provider.
 */
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Security;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Core.Credentials;
using TalraLio.Services.Common;
using TalraLio.Services.Factory.Interfaces;
using Logger = TalraLio.Client.API.Logging.ILogger;

namespace TalraLio.Client.API.Tokens
{
    [ExcludeFromCodeCoverage]
    internal class SecurityTokenProviderFactory : ISecurityTokenProviderFactory
    {
        private readonly IServiceFactory<IWSTrustChannelContract> _serviceFactory;
        private readonly ISecurityTokenConverter _tokenConverter;
        private readonly Logger _logger;
        private readonly IDateTimeWrapper _dateTimeWrapper;

        public SecurityTokenProviderFactory(IServiceFactory<IWSTrustChannelContract> serviceFactory,
            ISecurityTokenConverter tokenConverter, Logger logger, IDateTimeWrapper dateTimeWrapper) =>
            (_serviceFactory, _tokenConverter, _logger, _dateTimeWrapper) =
            (serviceFactory, tokenConverter, logger, dateTimeWrapper);

        public ISecurityTokenProvider Create(ICredentialsProvider credentialsProvider)
        {
            // Credentials are fetched here only to test their type. The OpenId provider fetches
            // them again on each token request, so this choice reflects only the credentials
            // current at creation.
            if (credentialsProvider.GetCredentials() is ITokenCredentials)
            {
                return new OpenIdSecurityTokenProvider(credentialsProvider, _tokenConverter, _logger, _dateTimeWrapper);
            }

            return new WSTrustSecurityTokenProvider(_serviceFactory, _logger);
        }
    }
}
