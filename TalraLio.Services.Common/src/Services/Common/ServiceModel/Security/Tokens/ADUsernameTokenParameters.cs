/*
 * Describes the custom AD user-name token to WCF. It stamps the custom token type URI on each
 * requirement, which is how ADUserNameSecurityTokenManager recognises it. It declares a token that
 * has no asymmetric key, authenticates only the client, yields no Windows identity and uses no
 * derived keys. References to the token are supported only inside the message.
 */
using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.ServiceModel.Security.Tokens;

namespace TalraLio.Services.Common.ServiceModel.Security.Tokens
{
    public class ADUsernameTokenParameters : SecurityTokenParameters
    {
        public ADUsernameTokenParameters()
        {
            RequireDerivedKeys = false;
        }

        protected ADUsernameTokenParameters(ADUsernameTokenParameters other)
            : base(other)
        {
            // Derived keys are turned off again after the base copy, so a clone never requires
            // them even if the source was changed.
            RequireDerivedKeys = false;
        }

        protected override SecurityTokenParameters CloneCore()
        {
            return new ADUsernameTokenParameters(this);
        }

        protected override void InitializeSecurityTokenRequirement(SecurityTokenRequirement requirement)
        {
            // Must equal the URI checked in
            // ADUserNameSecurityTokenManager.CreateSecurityTokenProvider; a mismatch sends the
            // request to the base manager.
            requirement.TokenType = "http://talralio.com/wcf/security/Extensibility/ADUserName";
        }

        protected override bool HasAsymmetricKey => false;

        protected override bool SupportsClientAuthentication => true;

        protected override bool SupportsClientWindowsIdentity => false;

        protected override bool SupportsServerAuthentication => false;

        protected override SecurityKeyIdentifierClause CreateKeyIdentifierClause(SecurityToken token, SecurityTokenReferenceStyle referenceStyle)
        {
            // Internal references point at the token by its local id within the same message; any
            // other style throws NotSupportedException.
            if (referenceStyle == SecurityTokenReferenceStyle.Internal)
            {
                return token.CreateKeyIdentifierClause<LocalIdKeyIdentifierClause>();
            }
            throw new NotSupportedException("External references are not supported for AD UserName tokens");
        }
    }
}
