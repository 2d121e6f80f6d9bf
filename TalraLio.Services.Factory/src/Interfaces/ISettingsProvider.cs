/*
 * Per-service connection settings: host and STS addresses, authentication type, certificate
 * checks, buffer size, endpoint identities and behaviours, client credentials and ServiceSettings.
 * EndpointAddressFactory reads it to build addresses, and SettingsProvider is an abstract base
 * that implements it.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;
using TalraLio.Services.Common.ServiceModel;

namespace TalraLio.Services.Factory.Interfaces
{
	public interface ISettingsProvider
	{
		Uri GetServiceHostAddress(Type serviceType);

		Uri StsAddress { get; set; }

		AuthenticationType AuthenticationType { get; }
		bool CheckCertificate { get; }
		bool UseChainTrust { get; }
		bool RequiresClientCertificate { get; }
		int ConnectionBufferSize { get; }

		DnsEndpointIdentity GetDnsEndpointIdentity(Type serviceType);

		EndpointIdentity GetEndpointIdentity(Type serviceType);

		IEnumerable<IEndpointBehavior> GetEndpointBehaviours(Type serviceType);

		ClientCredentials GetClientCredentials(Type serviceType);

		void ConfigureClientCredentials(ClientCredentials credentials, Type serviceType);

		ServiceSettings GetServiceSettings(Type serviceType);

		/// <summary>
		/// When true, EndpointAddressFactory appends Bearer to the relative address of services
		/// that use identity configuration.
		/// </summary>
		bool UseBearerTokens { get; set; }

		bool CacheChannelFactory(Type serviceType);
	}
}
