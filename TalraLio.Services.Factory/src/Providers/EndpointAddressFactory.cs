/*
 * Composes WCF endpoint addresses from ISettingsProvider host addresses and IServiceResolver
 * relative paths. Create resolves a contract's host address, adjusts the port or path in special
 * cases, and attaches an endpoint identity when the settings supply one. CreateIssuerAddress picks
 * the STS path from the authentication type.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.WcfComms.Common.Interfaces;

namespace TalraLio.Services.Factory.Providers
{
	public class EndpointAddressFactory : IEndpointAddressFactory
	{
		private readonly IServiceResolver _serviceResolver;

		public EndpointAddressFactory(IServiceResolver serviceResolver)
		{
			_serviceResolver = serviceResolver;
		}

		public EndpointAddress Create(Type serviceType, ISettingsProvider settingsProvider)
		{
			var hostAddress = settingsProvider.GetServiceHostAddress(serviceType);
			if (serviceType == typeof(IBhSessionService))
			{
				// IBhSessionService is reached two ports above the configured host: for example,
				// port 8000 becomes 8002, and UriBuilder keeps the scheme, host and path.
				hostAddress = new UriBuilder(hostAddress) { Port = hostAddress.Port + 2 }.Uri;
			}

			var relativeAddress = _serviceResolver.GetRelativeAddress(serviceType);

			if (settingsProvider.UseBearerTokens && _serviceResolver.ShouldUseIdentityConfiguration(serviceType))
			{
				// Appends to the original text with no separator, so "Session/" becomes
				// "Session/Bearer" but "Session" becomes "SessionBearer".
				relativeAddress = new Uri(relativeAddress.OriginalString + "Bearer", UriKind.Relative);
			}

			var endpointIdentity = settingsProvider.GetEndpointIdentity(serviceType);
			// A null identity selects the constructor without one; the cast picks the overload
			// that takes a header collection.
			return endpointIdentity != null
			       	? new EndpointAddress(new Uri(hostAddress, relativeAddress), endpointIdentity, (AddressHeaderCollection)null)
					: new EndpointAddress(new Uri(hostAddress, relativeAddress));
		}

		public EndpointAddress CreateIssuerAddress(ISettingsProvider settingsProvider)
		{
			var relativeAddr = string.Empty;

			// An AuthenticationType not listed leaves the path empty, so the result resolves to
			// the StsAddress itself.
			switch (settingsProvider.AuthenticationType)
			{
				case Services.Common.ServiceModel.AuthenticationType.ActiveDirectory:
					relativeAddr = "issue/wstrust/mixed/ad";
					break;
				case Services.Common.ServiceModel.AuthenticationType.UsernameAndPassword:
					relativeAddr = "issue/wstrust/mixed/username";
					break;
				case Services.Common.ServiceModel.AuthenticationType.Certificate:
					relativeAddr = "issue/wstrust/mixed/certificate";
					break;
				case Services.Common.ServiceModel.AuthenticationType.ActiveDirectoryUsername:
					relativeAddr = "issue/wstrust/mixed/adusername";
					break;
				case Services.Common.ServiceModel.AuthenticationType.BearerToken:
					relativeAddr = "conversion/issue/wstrust/mixed/token";
					break;				
			}

			// Resolution follows URI rules: if StsAddress has no trailing slash, its last segment
			// is replaced by the relative path.
			return new EndpointAddress(new Uri(settingsProvider.StsAddress, new Uri(relativeAddr, UriKind.Relative)));
		}
	}
}
