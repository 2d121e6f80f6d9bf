/*
 * Legacy net.tcp endpoint that needs no issuer or token parameters. CreateBinding uses only the
 * connection pool settings for T, and identity configuration is turned off. The endpoint identity
 * is always an SPN identity, whatever the authentication type.
 */
using System;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Providers;

namespace TalraLio.Services.Factory
{
    public class LegacyServiceDetails<T> : ServiceDetails<T>
    {
        public LegacyServiceDetails(string endpointName, Uri relativeAddress)
            : base(endpointName, relativeAddress)
        {
            UseIdentityConfiguration = false;
        }

        public override System.ServiceModel.Channels.Binding CreateBinding(ISettingsProvider settingsProvider, IEndpointAddressFactory endpointAddressFactory)
        {
            var connectionPoolSettings = GetConnectionPoolSettings(settingsProvider);

            return BindingFactory.CreateLegacyNetTcpBinding(connectionPoolSettings);
        }

        public override Type GetIdentityType(AuthenticationType authenticationType)
        {
            return typeof(System.ServiceModel.SpnEndpointIdentity);
        }
    }
}
