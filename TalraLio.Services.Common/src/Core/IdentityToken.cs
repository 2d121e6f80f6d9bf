/*
 * Data contract carrying a user's identity and credential, with locale, time-zone offset and
 * authentication type, as plain fields serialized under their own names.
 */
using System.Runtime.Serialization;

using TalraLio.Core.WCF.DataTypes;

namespace TalraLio.Core
{
    [DataContract]
    public class IdentityToken
    {
        [DataMember] 
        public string UserIdentity;
        [DataMember] 
        public string Credential;
        [DataMember] 
        public int UserLocale;
        [DataMember] 
        public int UserTimeZoneOffset;
        [DataMember] 
        public AuthenticationType AuthenticationType;
    }
}
