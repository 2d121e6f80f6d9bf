/*
 * Carries a login account as a data contract: the principal and credential, the kind of
 * authentication, a count of failed logons and a flag that forces a password change.
 */
using TalraLio.Core;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class Account
    {
        [DataMember]
        public string Principal { get; set; }

        [DataMember]
        public string Credential { get; set; }

        [DataMember]
        public AuthenticationType AccountType { get; set; }

        [DataMember]
        public int InvalidLogons { get; set; }

        [DataMember]
        public bool ForcePasswordChange { get; set; }
    }
}
