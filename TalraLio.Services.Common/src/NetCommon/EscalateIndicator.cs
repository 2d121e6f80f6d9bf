/*
 * Escalation state sent over WCF: none, imminent or occurred, with values 0 to 2.
 */
using System.Runtime.Serialization;

namespace TalraLio.NetCommon
{
    [DataContract]
    public enum EscalateIndicator
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        Imminent = 1,

        [EnumMember]
        Occurred = 2
    }
}
