/*
 * Describes a federated service endpoint. CreateBinding gathers the connection pool settings for
 * T, the issuer address, and issued-token parameters built from the authentication type and
 * bearer-token setting. It then hands them to the binding factory with buffered transfer and this
 * instance's timeout flags. Subclasses reuse the timeout fields and the same token-parameter
 * steps.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Providers;

namespace TalraLio.Services.Factory
{
    public class FederatedServiceDetails<T> : ServiceDetails<T>
    {
        protected readonly bool _extendReceiveTimeout;
        protected readonly bool _extendSendTimeout;

        /// <summary>
        /// Last '/'-separated segment of the relative address as written; for example
        /// "Sync/Service/Tcp" gives "Tcp".
        /// </summary>
        public string BindingScheme => RelativeAddress.OriginalString.Split('/').Last();

        public FederatedServiceDetails(string endpointName, Uri relativeAddress, bool extendReceiveTimeout = false, bool extendSendTimeout = false)
            : base(endpointName, relativeAddress)
        {
            _extendReceiveTimeout = extendReceiveTimeout;
            _extendSendTimeout = extendSendTimeout;
        }

        public override Binding CreateBinding(ISettingsProvider settingsProvider, IEndpointAddressFactory endpointAddressFactory)
        {
            var connectionPoolSettings = GetConnectionPoolSettings(settingsProvider);
            var issuerAddress = endpointAddressFactory.CreateIssuerAddress(settingsProvider);

            var issuedSecurityTokenParameters = IssuedSecurityTokenParametersProvider.Create(
                settingsProvider.AuthenticationType, 
                settingsProvider.UseBearerTokens,
                issuerAddress);

            // The two literal flags and Buffered transfer are fixed for this kind of endpoint;
            // only the client-certificate requirement comes from settings.
            return BindingFactory.CreateFederatedBinding<T>(
                settingsProvider.RequiresClientCertificate, 
                connectionPoolSettings,
                issuedSecurityTokenParameters,
                false,
                true,
                TransferMode.Buffered,
                _extendReceiveTimeout,
                _extendSendTimeout);
        }
    }
}
