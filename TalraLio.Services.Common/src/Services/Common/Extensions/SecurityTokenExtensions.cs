using System;
using System.IdentityModel.Tokens;
using System.IO;
using System.Text;
using System.Xml;

namespace TalraLio.Services.Common.Extensions
{
    public static class SecurityTokenExtensions
    {
        /// <summary>
        /// Serializes the token into XML using the default <see cref="SecurityTokenHandlerCollection"/>
        /// </summary>
        public static string ToTokenXmlString(this SecurityToken token)
        {
            // A generic XML token already holds its XML, so that XML is returned without going
            // through a handler.
            var generic = token as GenericXmlSecurityToken;
            if (generic != null)
            {
                return generic.ToTokenXmlString();
            }

            // A new default handler collection is built on every call.
            return token.ToTokenXmlString( SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection());
        }

        /// <summary>
        /// If the token can be serialized using available handler repository, serializes it as XML
        /// </summary>
        /// <param name="handler">Custom security handler repository</param>
        public static string ToTokenXmlString(this SecurityToken token, SecurityTokenHandlerCollection handler)
        {
            // Throws InvalidOperationException when no handler in the collection can write this
            // token type.
            if (handler.CanWriteToken(token))
            {
                // 128 is only the starting capacity, and the builder grows as needed.
                var builder = new StringBuilder(128);
                handler.WriteToken(new XmlTextWriter(new StringWriter(builder)), token);
                return builder.ToString();
            }

            throw new InvalidOperationException("Token type not suppoted");
        }

        /// <summary>
        /// Serilizes a <see cref="GenericXmlSecurityToken"/> to a string
        /// </summary>
        public static string ToTokenXmlString(this GenericXmlSecurityToken token)
        {
            return token.TokenXml.OuterXml;
        }
    }
}
