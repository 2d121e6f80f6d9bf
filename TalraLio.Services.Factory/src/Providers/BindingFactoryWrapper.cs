/*
 * Forwards legacy binding creation to the static BindingFactory behind the IBindingFactoryWrapper
 * interface. Each method passes its arguments on unchanged, defaults included. The shared Instance
 * serves callers that are not given an implementation.
 */
using System.Security.Cryptography.X509Certificates;
using TalraLio.Services.Common.Extensions;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Credentials;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace TalraLio.Services.Factory.Providers
{
    public class BindingFactoryWrapper : IBindingFactoryWrapper
    {
        /// <summary>
        /// The default of 5242880 bytes is 5 MiB.
        /// </summary>
        public Binding CreateLegacyUsernameOverTransportBinding(ConnectionPoolSettings connectionPoolSettings, bool transactionFlow, int maxReceivedMessageSize = 5242880, bool reliableSession = false)
        {
            return BindingFactory.CreateLegacyUsernameOverTransportBinding(connectionPoolSettings, transactionFlow, maxReceivedMessageSize, reliableSession);
        }

        /// <summary>
        /// A null maxReceivedMessageSize is passed on as null, which leaves the size to
        /// BindingFactory.
        /// </summary>
        public Binding CreateLegacySslBinding(ConnectionPoolSettings connectionPoolSettings, bool transactionFlow, DnsEndpointIdentity dnsIdentity, int? maxReceivedMessageSize = null, AuthenticationType authType = AuthenticationType.FullTrust)
        {
            return BindingFactory.CreateLegacySslBinding(connectionPoolSettings, transactionFlow, dnsIdentity, maxReceivedMessageSize, authType);
        }

        public static BindingFactoryWrapper Instance { get; } = new BindingFactoryWrapper();
    }
}
