using System.ServiceModel;
using System.ServiceModel.Description;
using TalraLio.Core.Credentials;
using TalraLio.Services.Common.ServiceModel;

namespace TalraLio.Services.Factory.Providers
{
    public partial class ChannelFactoryProvider
    {
        /// <summary>
        /// Writes the caller's credentials into the factory's ClientCredentials in the form the
        /// configured authentication type calls for. With no credentials provider (a duplex factory
        /// asked for without client credentials) the factory keeps what its settings gave it.
        /// </summary>
        private static void SetCredentials(ChannelFactory channelFactory, ICredentialsProvider credentialsProvider, AuthenticationType authenticationType)
        {
            if (credentialsProvider == null)
            {
                return;
            }

            var clientCredentials = channelFactory.Endpoint.Behaviors.Find<ClientCredentials>() ?? channelFactory.Credentials;
            var credentials = credentialsProvider.GetCredentials();

            switch (authenticationType)
            {
                case AuthenticationType.Certificate:
                case AuthenticationType.MutualCertificate:
                    SetCredentials(clientCredentials, credentials as ICertificateCredentials);
                    break;

                case AuthenticationType.ActiveDirectoryUsername:
                    SetWindowsCredentials(clientCredentials, credentials as UserCredentials);
                    break;

                case AuthenticationType.UsernameAndPassword:
                case AuthenticationType.ActiveDirectory:
                case AuthenticationType.Kerberos:
                case AuthenticationType.TransportWithMessageCredential:
                    SetCredentials(clientCredentials, credentials as UserCredentials);
                    break;

                // Token based types (bearer, STS, full trust, none) carry no user credentials.
            }
        }
    }
}
