/*
 * Azure AD configuration holding tenant ID, client ID and client secret as plain strings. All
 * three are optional data members and default to null.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Authentication
{
    [DataContract]
    public class AzureADConfiguration : AuthenticationConfiguration
    {
        [DataMember]
        public string ClientSecret { get; set; }

        [DataMember]
        public string TenantId { get; set; }

        [DataMember]
        public string ClientId { get; set; }
    }
}
