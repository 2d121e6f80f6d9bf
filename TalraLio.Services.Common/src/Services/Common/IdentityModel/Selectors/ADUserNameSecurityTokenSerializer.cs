/*
 * Reads and writes an Active Directory username and password token as XML nested in two layers.
 * The outer binarySecurityToken element has a valueType that marks this token kind, and its text
 * is Base64. Decoded as UTF-8, that text is an ADCredentials element with an Id attribute and
 * UserName and Password children. CanReadToken and CanWriteToken pick the tokens handled here,
 * ReadToken unwraps both layers, and WriteToken builds the inner XML in memory before wrapping it.
 */
using System;
using System.IO;
using System.IdentityModel.Tokens;
using System.Xml;
using System.Text;
using TalraLio.Services.Common.IdentityModel.Tokens;

namespace TalraLio.Services.Common.IdentityModel.Selectors
{
    public sealed class ADUserNameSecurityTokenSerializer : ISecurityTokenSerializer
    {
        public bool CanReadToken(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // The current element must have the qualified name binarySecurityToken; IsStartElement
            // first moves past whitespace and similar nodes to the next content node.
            if (!reader.IsStartElement(ADUserNameTokenConstants.BinarySecurityToken))
            {
                return false;
            }

            // A missing valueType attribute yields null, which the null-conditional and the
            // comparison with true turn into false rather than an exception.
            return reader.GetAttribute(ADUserNameTokenConstants.ValueType)
                   ?.Equals(ADUserNameTokenConstants.ADUserNameTokenNameNamespace) == true;
        }

        public SecurityToken ReadToken(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
                       
            var xmlReader = XmlDictionaryReader.CreateDictionaryReader(reader);
            byte[] tokenBytes;

            // EncodingType is read while the reader still sits on the outer start element. A
            // missing attribute counts as Base64, and any other value is rejected.
            var encodingType = xmlReader.GetAttribute(ADUserNameTokenConstants.EncodingType);
            if (encodingType == null || encodingType == ADUserNameTokenConstants.Base64EncodingType)
            {
                // Steps into the text, decodes it as Base64 and consumes the closing tag, so the
                // caller's reader ends just past the whole element. This presumes the reader is on
                // the start element, where a true CanReadToken leaves it.
                xmlReader.Read();
                tokenBytes = xmlReader.ReadContentAsBase64();
                xmlReader.ReadEndElement();
            }
            else
            {
                throw new SecurityTokenException("Cannot read SecurityToken as its encoding is" + encodingType + ". Expected a BinarySecurityToken with base64 encoding.");
            }
            
            // Decoded as UTF-8 to mirror how WriteToken encodes the inner XML.
            var serialized = Encoding.UTF8.GetString(tokenBytes);
            return ReadSecurityTokenFromString(serialized);
        }

        private SecurityToken ReadSecurityTokenFromString(string serializedToken)
        {
            if (string.IsNullOrEmpty(serializedToken))
            {
                throw new ArgumentException("The parameter 'serializedToken' cannot be null or empty string.");
            }

            // A DTD in the decoded text makes the reader throw, and with no resolver set, no
            // external resources are fetched.
            using (var reader = new XmlTextReader(new StringReader(serializedToken)) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
            {
                if (reader.IsStartElement(ADUserNameTokenConstants.ADUserNameTokenName, ADUserNameTokenConstants.ADUserNameTokenNameNamespace))
                {
                    // The Id is taken from the wsu namespace before ReadStartElement moves past
                    // the attributes; it is null when absent.
                    var id = reader.GetAttribute(ADUserNameTokenConstants.Id,
                        ADUserNameTokenConstants.WsUtilityNamespace);
                    reader.ReadStartElement();
                    // UserName must come before Password, each in the token namespace; any other
                    // element or order makes ReadElementString throw. WriteToken emits them in
                    // this same order.
                    var username = reader.ReadElementString(ADUserNameTokenConstants.ADUserNameElementName, ADUserNameTokenConstants.ADUserNameTokenNameNamespace);
                    var password = reader.ReadElementString(ADUserNameTokenConstants.ADPasswordElementName, ADUserNameTokenConstants.ADUserNameTokenNameNamespace);
                    reader.ReadEndElement();

                    return new ADUserNameToken(username, password, id);
                }

                throw new NotSupportedException("The start element must be ADCredentials");
            }
        }

        public bool CanWriteToken(SecurityToken token)
        {
            return token is ADUserNameToken;
        }

        public void WriteToken(XmlWriter writer, SecurityToken token)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (token == null)
            {
                throw new ArgumentNullException("token");
            }
            var adToken = token as ADUserNameToken;
            if (adToken != null)
            {
                using (var stringWriter =
                    new StringWriter())
                {
                    using (XmlWriter tokenWriter = new XmlTextWriter(stringWriter)
                    {
                    })
                    {
                        // The inner element is prefixed adut and placed in the namespace that
                        // ReadSecurityTokenFromString checks.
                        tokenWriter.WriteStartElement(
                            ADUserNameTokenConstants.ADUsernameTokenPrefix, 
                            ADUserNameTokenConstants.ADUserNameTokenName,
                            ADUserNameTokenConstants.ADUserNameTokenNameNamespace);

                        tokenWriter.WriteAttributeString(
                            ADUserNameTokenConstants.WsUtilityPrefix,
                            ADUserNameTokenConstants.Id,
                            ADUserNameTokenConstants.WsUtilityNamespace,
                            token.Id);
                        
                        tokenWriter.WriteElementString(ADUserNameTokenConstants.ADUserNameElementName, ADUserNameTokenConstants.ADUserNameTokenNameNamespace, adToken.UserName);
                        tokenWriter.WriteElementString(ADUserNameTokenConstants.ADPasswordElementName, ADUserNameTokenConstants.ADUserNameTokenNameNamespace, adToken.Password);

                        tokenWriter.WriteEndElement();
                        // The inner writer is flushed and then disposed before the StringWriter's
                        // text is taken below, so the complete element is present.
                        tokenWriter.Flush();
                    }

                    // The inner XML becomes UTF-8 bytes and then Base64; for example, the text ab
                    // is bytes 0x61 0x62 and becomes YWI=.
                    var tokenValueAsBinary = Convert.ToBase64String(Encoding.UTF8.GetBytes(stringWriter.GetStringBuilder().ToString()));
                    // The outer element carries the exact name and valueType that CanReadToken
                    // tests, so tokens written here read back.
                    writer.WriteStartElement(ADUserNameTokenConstants.BinarySecurityToken);
                    writer.WriteAttributeString(ADUserNameTokenConstants.ValueType, ADUserNameTokenConstants.ADUserNameTokenNameNamespace);
                    writer.WriteAttributeString(ADUserNameTokenConstants.EncodingType, ADUserNameTokenConstants.Base64EncodingType);

                    writer.WriteString(tokenValueAsBinary);
                    writer.WriteEndElement();
                }
            }
            else
            {
                throw new NotSupportedException(string.Format("Cannot write token of type {0}", token.GetType()));
            }
        }
    }
}
