/*
 * Extends Department with a provider kind and authentication settings, so a company also carries
 * every department field. The settings list starts null, because no constructor here creates it.
 */
namespace TalraLio.Services.Common.Model.v2
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ComponentModel.DataAnnotations;
    using TalraLio.NetCommon;
    using TalraLio.Services.Common.Model.Authentication;

    [DataContract]
    public class Company : Department
    {
        [DataMember]
        public ProviderKind ProviderKind { get; set; }

        [DataMember]
        public List<AuthenticationSettings> AuthenticationSettings { get; set; }
    }
}
