/*
 * Carries an ISecurityTokenProvider alongside the standard WCF client credentials so channels can
 * get their token from it. CreateSecurityTokenManager passes a clone to
 * FederatedCredentialsSecurityTokenManager. CloneCore routes cloning through the copy constructor,
 * so each copy keeps the same provider reference.
 */
using System.IdentityModel.Selectors;
using System.ServiceModel.Description;
using TalraLio.Services.Factory.Interfaces;

namespace TalraLio.Services.Factory.Credentials
{
    public class FederatedClientCredentials : ClientCredentials
    {
        public ISecurityTokenProvider TokenProvider { get; private set; }

        public FederatedClientCredentials(ISecurityTokenProvider tokenProvider)
        {
            TokenProvider = tokenProvider;
        }

        public FederatedClientCredentials(ISecurityTokenProvider tokenProvider, ClientCredentials clientCredentials)
            : base(clientCredentials)
        {
            TokenProvider = tokenProvider;
        }

        public FederatedClientCredentials(FederatedClientCredentials clientCredentials)
            : base(clientCredentials)
        {
            TokenProvider = clientCredentials.TokenProvider;
        }

        public override SecurityTokenManager CreateSecurityTokenManager()
        {
            // Cloning gives the manager its own snapshot of the credentials. The cast holds
            // because CloneCore returns this type.
            return new FederatedCredentialsSecurityTokenManager((FederatedClientCredentials)Clone());
        }

        protected override ClientCredentials CloneCore()
        {
            return new FederatedClientCredentials(this);
        }
    }
}
