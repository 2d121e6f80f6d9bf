/*
 * Data contracts holding OpenID provider metadata: issuer, endpoints, supported token endpoint
 * authentication methods, mTLS aliases, validation keys and the JWKS URI. OpenIdSettings derives
 * from MarshalByRefObject, so it is passed by reference across application domain boundaries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    [DataContract]
    public class MtlsEndpointAliases
    {
        [DataMember]
        public string TokenEndpoint { get; set; }
    }

    [DataContract]
    public class OpenIdSettings : System.MarshalByRefObject
    {
        /// <summary>
        /// The empty list and array defaults apply only to instances built with new;
        /// DataContractSerializer runs no constructors or initializers, so members missing from a
        /// message deserialize as null.
        /// </summary>
        public OpenIdSettings()
        {
            JsonValidationKeys = new List<string>();
        }
        [DataMember]
        public IEnumerable<string> TokenEndPointAuthenticationMethods { get; set; } = new string[] { };

        [DataMember]
        public string Issuer { get; set; }

        [DataMember]
        public string TokenEndpoint { get; set; }

        [DataMember]
        public string AuthorizeEndpoint { get; set; }

        [DataMember]
        public string EndSessionEndpoint { get; set; }

        [DataMember]
        public string UserInfoEndpoint { get; set; }

        [DataMember]
        public MtlsEndpointAliases MtlsEndpointAliases { get; set; }

        [DataMember]
        public List<string> JsonValidationKeys { get; set; }

        [DataMember]
        public string JwksUri { get; set; }
    }
}
