/*
 * Reports, for one client application id, whether it is licensed and whether it is authorised.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class ClientApplicationLicenceState
    {
        [DataMember]
        public int ApplicationId { get; set; }
        [DataMember]
        public bool IsLicensed { get; set; }
        [DataMember]
        public bool IsAuthorised { get; set; }
    }
}
