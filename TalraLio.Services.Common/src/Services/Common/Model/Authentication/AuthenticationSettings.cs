/*
 * Authentication settings made of a list of domain names and one configuration typed by its
 * abstract base. Only subclasses can assign the configuration, and Domains stays null until it is
 * set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Authentication
{
    [DataContract]
    [KnownType(typeof(ActiveDirectoryAuthenticationSettings))]
    [KnownType(typeof(AzureADAuthenticationSettings))]
    public class AuthenticationSettings
    {
        [DataMember]
        [DisplayName("Domain Names")]
        public IList<string> Domains { get; set; }

        [DataMember]
        public AuthenticationConfiguration Configuration { get; protected set; }
    }
}
