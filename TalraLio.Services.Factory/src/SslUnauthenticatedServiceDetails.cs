/*
 * Endpoint description for an SSL binding with no client authentication. Identity configuration is
 * off from construction, and CreateBinding needs only the connection pool settings for T. A null
 * settings provider fails at once with ArgumentNullException instead of inside the settings
 * lookup.
 */
using System;
using System.ServiceModel.Channels;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Providers;

namespace TalraLio.Services.Factory
{
    internal sealed class SslUnauthenticatedServiceDetails<T> : ServiceDetails<T>
    {
        public SslUnauthenticatedServiceDetails(string endpointName, Uri relativeAddress)
            : base(endpointName, relativeAddress, false)
        {
        }

        public override Binding CreateBinding(ISettingsProvider settingsProvider, IEndpointAddressFactory endpointAddressFactory)
        {
            if (settingsProvider == null)
            {
                throw new ArgumentNullException("settingsProvider");
            }

            var connectionPoolSettings = GetConnectionPoolSettings(settingsProvider);

            return BindingFactory.SslUnauthenticatedBinding(connectionPoolSettings);
        }
    }
}
