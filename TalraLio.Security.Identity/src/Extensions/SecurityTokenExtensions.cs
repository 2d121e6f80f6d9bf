/*
 * Detects whether a SAML2 token or a generic XML token carries an attribute named "jwt", and reads
 * its text. The SecurityToken overloads switch on the runtime type and forward to the typed
 * overloads. Other token types count as not bearer, or throw NotSupportedException when asked for
 * the JWT. For XML tokens, element names are matched against XmlNode.Name, which includes any
 * namespace prefix.
 */
using System.Diagnostics.CodeAnalysis;
using System.IdentityModel.Tokens;
using System.Linq;

namespace TalraLio.Security.Identity.Extensions
{
    [ExcludeFromCodeCoverage]
    public static class SecurityTokenExtensions
    {        
        public static bool IsBearerToken(this SecurityToken token)
        {
            // No case matches a null token, so a null token returns false here.
            switch (token)
            {
                case Saml2SecurityToken saml2Token:
                    return IsBearerToken(saml2Token);
                case GenericXmlSecurityToken xmlToken:
                    return IsBearerToken(xmlToken);
            }
            return false;
        }

        public static string GetEmbeddedJwt(this SecurityToken token)
        {
            switch (token)
            {
                case Saml2SecurityToken saml2Token:
                    return GetEmbeddedJwt(saml2Token);
                case GenericXmlSecurityToken xmlToken:
                    return GetEmbeddedJwt(xmlToken);
            }
            // A null token reaches this line and throws NullReferenceException from GetType rather
            // than NotSupportedException.
            throw new System.NotSupportedException($"{token.GetType().Name} is not supported.");
        }

        public static bool IsBearerToken(this Saml2SecurityToken token)
        {
            // Only the first attribute statement is searched, and two "jwt" attributes in it make
            // SingleOrDefault throw.
            var jwt = token.Assertion.Statements
                .OfType<Saml2AttributeStatement>()
                .FirstOrDefault()?.Attributes
                .SingleOrDefault(x => x.Name == "jwt");
            return jwt != null;
        }

        public static bool IsBearerToken(this GenericXmlSecurityToken token)
        {
            var attributeNodes = token.TokenXml.GetElementsByTagName("Attribute");
            // The whole document must contain exactly one element named "Attribute", so a "jwt"
            // attribute next to any other attribute yields false.
            if (attributeNodes.Count != 1)
            {
                return false;
            }

            var nameAttribute = attributeNodes[0].Attributes["Name"];
            if (nameAttribute == null || nameAttribute.Value != "jwt")
            {
                return false;
            }

            return true;
        }

        private static string GetEmbeddedJwt(Saml2SecurityToken token)
        {
            var jwt = token.Assertion.Statements
                .OfType<Saml2AttributeStatement>()
                .FirstOrDefault()?.Attributes
                .SingleOrDefault(x => x.Name == "jwt");
            // Single throws unless the attribute holds exactly one value.
            return jwt?.Values.Single();
        }

        private static string GetEmbeddedJwt(GenericXmlSecurityToken token)
        {
            var attributeNodes = token.TokenXml.GetElementsByTagName("Attribute");
            if (attributeNodes.Count != 1)
            {
                return null;
            }

            var nameAttribute = attributeNodes[0].Attributes["Name"];
            if (nameAttribute == null || nameAttribute.Value != "jwt")
            {
                return null;
            }

            // The value must be the very first child node, so whitespace or a comment before
            // AttributeValue makes this return null.
            var valueElement = attributeNodes[0].FirstChild;
            if (valueElement == null || valueElement.Name != "AttributeValue")
            {
                return null;
            }

            // InnerText joins all text beneath the element, including text in nested child
            // elements.
            return valueElement.InnerText;
        }

        public static bool IsUsingSecureConversation(this Saml2SecurityToken token)
        {
            return true;
        }
    }
}
