/*
 * Creates legacy WCF bindings, username over transport and SSL, each taking connection pool
 * settings and a transaction flow flag. The username binding defaults to a 5242880-byte maximum
 * message size with reliable session off; the SSL binding defaults to ActiveDirectory
 * authentication.
 */
using System.IdentityModel.Selectors;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using TalraLio.Services.Common.ServiceModel;

namespace TalraLio.Services.Factory.Providers
{
	public interface IBindingFactoryWrapper
	{		
		Binding CreateLegacyUsernameOverTransportBinding(ConnectionPoolSettings connectionPoolSettings, bool transactionFlow, int maxReceivedMessageSize = 5242880, bool reliableSession = false);

		Binding CreateLegacySslBinding(ConnectionPoolSettings connectionPoolSettings, bool transactionFlow, DnsEndpointIdentity dnsIdentity, int? maxReceivedMessageSize = null,
		                               AuthenticationType authType = AuthenticationType.ActiveDirectory);
	}
}
