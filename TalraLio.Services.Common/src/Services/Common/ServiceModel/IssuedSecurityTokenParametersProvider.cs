/*
 * Builds the parameters a federated binding uses to request a token from an issuer. The issuer is
 * reached through a CustomWS2007HttpBinding with the given authentication type, and the key type
 * becomes bearer when asked. Each request carries a WS-Policy AppliesTo element naming a fixed
 * endpoint address.
 */
using System.ServiceModel;
using System.ServiceModel.Security.Tokens;
using System.Xml;

namespace TalraLio.Services.Common.ServiceModel
{
    public class IssuedSecurityTokenParametersProvider
    {
        public static IssuedSecurityTokenParameters Create(AuthenticationType authenticationType, bool useBearerTokens, EndpointAddress issuerAddress)
        {
            var issuerParameters = new IssuedSecurityTokenParameters
            {
                IssuerAddress = issuerAddress,
                IssuerBinding = new CustomWS2007HttpBinding(authenticationType)
            };

            // Without this, the key type keeps the IssuedSecurityTokenParameters default.
            if (useBearerTokens)
            {
                issuerParameters.KeyType = System.IdentityModel.Tokens.SecurityKeyType.BearerKey;
            }

            var appliesTo = new XmlDocument();
            appliesTo.LoadXml("<wsp:AppliesTo xmlns:wsp=\"http://schemas.xmlsoap.org/ws/2004/09/policy\"><EndpointReference xmlns=\"http://www.w3.org/2005/08/addressing\"><Address>http://talralio.com/</Address></EndpointReference></wsp:AppliesTo>");
            // The element is added to every token request, so the issuer sees the same AppliesTo
            // for every binding built from these parameters.
            issuerParameters.AdditionalRequestParameters.Add(appliesTo.DocumentElement);

            return issuerParameters;
        }
    }
}
