/*
 * Client-side token manager for the custom AD user-name token. A requirement that carries the
 * custom token type URI gets a provider built from the user name and password in
 * CustomClientCredentials.ADUserName. Every other requirement goes to the standard
 * ClientCredentialsSecurityTokenManager.
 */
using System.Diagnostics.CodeAnalysis;
using System.IdentityModel.Selectors;
using System.ServiceModel;
using TalraLio.Services.Common.IdentityModel.Selectors;
using TalraLio.Services.Common.ServiceModel.Description;

namespace TalraLio.Services.Common.ServiceModel
{
    [ExcludeFromCodeCoverage]
    internal class ADUserNameSecurityTokenManager : ClientCredentialsSecurityTokenManager
    {
        private readonly CustomClientCredentials _credentials;

        public ADUserNameSecurityTokenManager(CustomClientCredentials credentials)
            : base(credentials)
        {
            _credentials = credentials;
        }

        public override SecurityTokenProvider CreateSecurityTokenProvider(SecurityTokenRequirement tokenRequirement)
        {
            // Must match the URI that ADUsernameTokenParameters writes into the requirement, or
            // the base manager is asked for a token type it does not know.
            if (tokenRequirement.TokenType == "http://talralio.com/wcf/security/Extensibility/ADUserName")
            {
                // The user name and password are read now, so later changes to the credentials do
                // not reach this provider.
                return new ADUserNameSecurityTokenProvider(_credentials.ADUserName.UserName, _credentials.ADUserName.Password);
            }

            return base.CreateSecurityTokenProvider(tokenRequirement);
        }

        public override SecurityTokenSerializer CreateSecurityTokenSerializer(SecurityTokenVersion version)
        {
            // Wraps the serializer that the base class creates for this version in
            // WSADUserNameSecurityTokenSerializer.
            return new WSADUserNameSecurityTokenSerializer(base.CreateSecurityTokenSerializer(version));
        }
    }
}
