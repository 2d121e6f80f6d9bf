/*
 * Builds endpoint addresses for client contracts from configuration. The constructor reads and
 * normalises the StsAddress app setting and throws if it is missing or not absolute. Create<T>
 * rejects unresolved or already-addressed endpoints, and sends the WS-Trust contract to the issuer
 * address. Every other contract gets its relative address resolved against a base address from the
 * derived class, with an optional identity. The issuer path depends on the authentication mode the
 * derived class reports.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using TalraLio.Client.Common.Configuration;
using TalraLio.Core;
using TalraLio.WcfComms.Common.Interfaces;
using TalraLio.WcfServices;

namespace TalraLio.Services.Common.Configuration.Factories
{
    public abstract class EndpointAddressFactoryBase : IEndpointAddressFactory
    {
        /// <summary>
        /// Keys for app settings; only StsAddress is read in this class.
        /// </summary>
        public static class AppSettings
        {
            public const string BrokerAddress = "BrokerAddress";
            public const string StsAddress = "StsAddress";
            public const string ADAuthentication = "ADAuthentication";
        }

        protected readonly IServiceResolver2 _resolver;
        private readonly Uri _stsAddress;

        protected EndpointAddressFactoryBase(IConfigEditor configEditor, IServiceResolver2 resolver)
        {
            _resolver = resolver;

            
            var stsAddress = configEditor.GetAppSetting(AppSettings.StsAddress);
            if (string.IsNullOrWhiteSpace(stsAddress))
            {
                throw new ApplicationException("The StsAddress appSetting specified in the client config is invalid");
            }

            // A trailing slash makes relative resolution append rather than replace. For example,
            // a path of /sts becomes /sts/, so the issuer path resolves to
            // /sts/issue/wstrust/mixed/ad; without the slash it would resolve to
            // /issue/wstrust/mixed/ad.
            if (!stsAddress.EndsWith("/"))
            {
                stsAddress += "/";
            }

            if (!Uri.TryCreate(stsAddress, UriKind.Absolute, out _stsAddress))
            {
                throw new ApplicationException("The StsAddress appSetting specified in the client config is invalid");
            }
        }

        public EndpointAddress Create<T>() where T : class
        {
            var endpoint = _resolver.Resolve<T>();
            if (endpoint == null)
            {
                throw new ApplicationException("Failed to resolve service endpoint for " + typeof(T).Name);
            }

            if (endpoint.Address != null)
            {
                throw new ApplicationException("Service endpoint for " + typeof(T).Name + " already has an address configured");
            }

            // For the token-service contract, the issuer address is also written back to
            // endpoint.Url, and no relative address is needed.
            if (typeof(T) == typeof(IWSTrustChannelContract))
            {
                var issuerAddress = CreateIssuerAddress();
                endpoint.Url = issuerAddress.ToString();
                return issuerAddress;
            }

            if (endpoint.RelativeAddress == null)
            {
                throw new ApplicationException("Service endpoint for " + typeof(T).Name + " does not have a relative address configured");
            }

            var baseAddress = GetBaseAddress<T>();

            // For the session service, we need a separate regular tcp/802.net instance
            if (typeof(T) == typeof(IBhSessionService))
            {
                // The session service uses the base port plus 2, so a base address on port 8000
                // yields one on port 8002; host and path are kept.
                baseAddress = new UriBuilder(baseAddress) { Port = baseAddress.Port + 2 }.Uri;
            }

            // GetIdentity returns null unless a derived class overrides it, in which case the
            // address is built without an identity.
            var identity = GetIdentity<T>();
            return identity != null
                ? new EndpointAddress(new Uri(baseAddress, endpoint.RelativeAddress), identity, new AddressHeader[0])
                : new EndpointAddress(new Uri(baseAddress, endpoint.RelativeAddress), new AddressHeader[0]);
        }

        /// <summary>
        /// Appends issue/wstrust/mixed/ plus a segment for the authentication mode (ad, username or
        /// certificate). Any other mode leaves the segment empty, giving a path ending in mixed/.
        /// </summary>
        public EndpointAddress CreateIssuerAddress()
        {
            var authorisationType = string.Empty;
            var authType = GetAuthenticationType();
            switch (authType)
            {
                case Authentication.ActiveDirectory:
                    authorisationType = "ad";
                    break;

                case Authentication.UserName:
                    authorisationType = "username";
                    break;

                case Authentication.Certificate:
                    authorisationType = "certificate";
                    break;
            }

            return new EndpointAddress(new Uri(_stsAddress, new Uri("issue/wstrust/mixed/" + authorisationType, UriKind.Relative)), new AddressHeader[0]);
        }
        
        protected virtual EndpointIdentity GetIdentity<T>() where T : class
        {
            return null;
        }

        protected abstract Uri GetBaseAddress<T>();

        protected abstract Authentication GetAuthenticationType();
    }
}
