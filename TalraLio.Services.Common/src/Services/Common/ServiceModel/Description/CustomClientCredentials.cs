/*
 * Client credentials that add an AD user name and password and hand WCF an
 * ADUserNameSecurityTokenManager, so the custom token type can be provided; cloning copies the
 * user name and password into a new ADUserNameCredentials.
 */
using System.ServiceModel.Description;
using TalraLio.Services.Common.ServiceModel.Security;

namespace TalraLio.Services.Common.ServiceModel.Description
{
    public class CustomClientCredentials : ClientCredentials
    {
        public ADUserNameCredentials ADUserName { get; private set; }

        public CustomClientCredentials()
        {
            ADUserName = new ADUserNameCredentials();
        }

        protected CustomClientCredentials(CustomClientCredentials other)
            : base(other)
        {
            // The copy is a new ADUserNameCredentials with the same user name and password but
            // without the read-only flag, so the clone starts writable.
            ADUserName = new ADUserNameCredentials(other.ADUserName);
        }

        public override System.IdentityModel.Selectors.SecurityTokenManager CreateSecurityTokenManager()
        {
            return new ADUserNameSecurityTokenManager(this);
        }

        protected override ClientCredentials CloneCore()
        {
            return new CustomClientCredentials(this);
        }
    }
}
