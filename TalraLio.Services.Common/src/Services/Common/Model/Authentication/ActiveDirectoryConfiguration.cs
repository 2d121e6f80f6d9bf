/*
 * Active Directory configuration that holds only the domain controller string. DisplayName labels
 * it "Domain Controller" wherever component metadata is shown.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Authentication
{
    [DataContract]
    public class ActiveDirectoryConfiguration : AuthenticationConfiguration
    {
        [DataMember]
        [DisplayName("Domain Controller")]
        public string DomainController { get; set; }
    }
}
