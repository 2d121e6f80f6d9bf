/*
 * Builds the service address and endpoint identities for legacy services from one host string and
 * a port. Initialise turns the input into a Uri: an absolute URI is kept, with the port filled in
 * only when it has none, and anything else is treated as a host name under net.tcp. It also
 * derives an SPN for the Services target type. Every service type then gets the same address and a
 * DNS identity from its host, plus an SPN identity when an SPN exists. SetServiceHostAddress
 * recomputes all of this and keeps the current port.
 */
using System;
using System.IdentityModel.Selectors;
using System.ServiceModel;
using TalraLio.Services.Common.Extensions;
using TalraLio.Services.Common.ServiceModel;

namespace TalraLio.Services.Factory.Providers
{
    public class LegacySettingsProvider : SettingsProvider, ILegacySettingsProvider
    {
        public const string ServicesSpnClass = "bhservices";
        protected Uri _address;
        private string _servicePrincipalName;
        private TargetServiceType _serviceType;

        public override AuthenticationType AuthenticationType => AuthenticationType.FullTrust;

        /// <summary>
        /// The chained constructor has already validated the address and initialised the provider
        /// by the time this body runs.
        /// </summary>
        public LegacySettingsProvider(string address)
            : this(address, ServiceResolver.Instance)
        {
            if (String.IsNullOrEmpty(address))
            {
                throw new ArgumentNullException("address");
            }

            Initialise(address, 60000, TargetServiceType.Services);
        }

        public LegacySettingsProvider(Interfaces.IServiceResolver serviceResolver, string address)
            : this(address, serviceResolver) { }

        public LegacySettingsProvider(string address, Interfaces.IServiceResolver serviceResolver)
            : base(serviceResolver)
        {
            if (String.IsNullOrEmpty(address))
            {
                throw new ArgumentException("address");
            }

            Initialise(address, 60000, TargetServiceType.Services);
        }

        /// <summary>
        /// Uses the base class's parameterless constructor, so no resolver is supplied.
        /// </summary>
        public LegacySettingsProvider(string address, int port, TargetServiceType serviceType)
        {
            Initialise(address, port, serviceType);
        }

        protected void Initialise(string baseAddress, int port, TargetServiceType serviceType)
        {
            _serviceType = serviceType;

            if (Uri.IsWellFormedUriString(baseAddress, UriKind.Absolute))
            {
                var builder = new UriBuilder(baseAddress);

                // An explicit port in the string wins. The supplied port is used only when
                // UriBuilder reports -1, meaning no port.
                if (builder.Port == -1)
                {
                    builder.Port = port;
                }

                _address = builder.Uri;
            }
            else
            {
                _address = new Uri(string.Format("net.tcp://{0}:{1}", baseAddress, port));
            }

            switch (_serviceType)
            {
                case TargetServiceType.Services:
                    // The SPN is built from the host part of the resolved address.
                    _servicePrincipalName = $"{ServicesSpnClass}/{_address.Host}";
                    break;

                default:
                    // Other target types get no SPN, which makes GetSpnEndpointIdentity return
                    // null.
                    _servicePrincipalName = string.Empty;
                    break;
            }
        }

        public void SetServiceHostAddress(string address)
        {
            // Keeps the current port and service type. A port written in the new string still
            // takes precedence.
            Initialise(address, _address.Port, _serviceType);
        }

        public override Uri GetServiceHostAddress(Type serviceType)
        {
            return _address;
        }

        public override SpnEndpointIdentity GetSpnEndpointIdentity(Type serviceType)
        {
            if (!string.IsNullOrWhiteSpace(_servicePrincipalName))
            {
                return new SpnEndpointIdentity(_servicePrincipalName);
            }
            else
            {
                return null;
            }
        }

        public override DnsEndpointIdentity GetDnsEndpointIdentity(Type serviceType)
        {
            return new DnsEndpointIdentity(_address.Host);
        }

        protected override void ConfigureServiceSettings(Type serviceType, ServiceSettings settings)
        {
            base.ConfigureServiceSettings(serviceType, settings);

            // Service types that have no relative address in the shared ServiceResolver.Instance
            // fall back to the configuration file. This lookup uses that shared instance, not a
            // resolver passed to a constructor.
            if (ServiceResolver.Instance.GetRelativeAddress(serviceType) == null)
            {
                settings.UseConfigurationFile = true;
            }
        }
    }
}
