/*
 * Endpoint for sync services whose CreateBinding follows the federated steps. It gathers the
 * connection pool settings for T, the issuer address from the endpoint address factory, and
 * issued-token parameters from the authentication type and bearer-token flag. It then builds a
 * sync service binding with the client-certificate requirement. Identity configuration stays on,
 * and the identity type is the default DNS identity.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security.Tokens;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Providers;

namespace TalraLio.Services.Factory
{
    internal class SyncServiceDetails<T> : ServiceDetails<T>
    {
        public SyncServiceDetails(string endpointName, Uri relativeAddress)
            : base(endpointName, relativeAddress)
        {
        }

        public override Binding CreateBinding(ISettingsProvider settingsProvider, IEndpointAddressFactory endpointAddressFactory)
        {
            var connectionPoolSettings = GetConnectionPoolSettings(settingsProvider);
            var issuerAddress = endpointAddressFactory.CreateIssuerAddress(settingsProvider);

            var issuedSecurityTokenParameters = IssuedSecurityTokenParametersProvider.Create(
                settingsProvider.AuthenticationType, 
                settingsProvider.UseBearerTokens,
                issuerAddress);

            return BindingFactory.CreateSyncServiceBinding<T>(
                settingsProvider.RequiresClientCertificate, 
                connectionPoolSettings, 
                issuedSecurityTokenParameters);
        }
    }
}
