/*
 * Three contact protocols, serialized by WCF under their member names because the enum and each
 * member carry data contract attributes.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public enum ContactProtocol
    {
        [EnumMember]
        IM,
        [EnumMember]
        MailTo,
        [EnumMember]
        SIP
    }
}
