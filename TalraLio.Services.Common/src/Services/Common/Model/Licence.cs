/*
 * Describes a licence: whether and when it expires, a grace span, counts of users, mobile users
 * and grace users, and whether the email gateway is enabled.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class Licence
    {
        [DataMember]
        public bool Expires { get; set; }
        [DataMember]
        public DateTimeOffset? Expiry { get; set; }
        [DataMember]
        public int LifeSpanGrace { get; set; }
        [DataMember]
        public int NumberOfUsers { get; set; }
        [DataMember]
        public int NumberOfMobileUsers { get; set; }
        [DataMember]
        public int NumberOfGraceUsers { get; set; }
        [DataMember]
        public bool EmailGatewayEnabled { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
