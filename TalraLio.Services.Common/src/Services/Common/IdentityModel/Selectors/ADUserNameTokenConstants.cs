/*
 * Names shared by the token serializer's reader and writer, so both agree on the XML shape. The
 * ADUserName namespace serves both as the namespace of the inner credentials elements and as the
 * valueType marker on the outer binarySecurityToken. The Base64 encoding URI and the wsu utility
 * namespace come from the OASIS WS-Security standard.
 */
namespace TalraLio.Services.Common.IdentityModel.Selectors
{
    public sealed class ADUserNameTokenConstants
    {
        public const string ADUserNameTokenNameNamespace = "http://talralio.com/wcf/security/Extensibility/ADUserName";
        internal const string ADUsernameTokenPrefix = "adut";
        internal const string ADUserNameTokenName = "ADCredentials";
        internal const string ADUserNameElementName = "UserName";
        internal const string ADPasswordElementName = "Password";

        internal const string BinarySecurityToken = "binarySecurityToken";
        internal const string Base64EncodingType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary";
        internal const string EncodingType = "EncodingType";
        internal const string ValueType = "valueType";
        internal const string Id = "Id";
        internal const string WsUtilityPrefix = "wsu";
        internal const string WsUtilityNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
    }
}
