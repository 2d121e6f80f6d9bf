/*
 * Returns a FederatedCredentialsSecurityTokenProvider for every token requirement, whatever the
 * requirement asks for, built from the credentials given to the constructor.
 */
using System.IdentityModel.Selectors;
using System.ServiceModel;

namespace TalraLio.Services.Factory.Credentials
{
    internal class FederatedCredentialsSecurityTokenManager : ClientCredentialsSecurityTokenManager
    {
        public FederatedCredentialsSecurityTokenManager(FederatedClientCredentials credentials)
            : base(credentials)
        { }

        public override SecurityTokenProvider CreateSecurityTokenProvider(SecurityTokenRequirement tokenRequirement)
        {
            // The cast relies on the constructor accepting only FederatedClientCredentials.
            return new FederatedCredentialsSecurityTokenProvider((FederatedClientCredentials)ClientCredentials);
        }
    }
}
