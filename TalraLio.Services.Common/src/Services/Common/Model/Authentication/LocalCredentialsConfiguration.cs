/*
 * Local-credential configuration that groups the locking, expiry and complexity policies. Each
 * policy starts as a fresh instance from its initializer, so a newly constructed object holds no
 * null policy.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Authentication
{
    [DataContract]
    public class LocalCredentialsConfiguration : AuthenticationConfiguration
    {
        [DataMember]
        public PasswordLocking PasswordLocking { get; set; } = new PasswordLocking();

        [DataMember]
        public PasswordExpiry PasswordExpiry { get; set; } = new PasswordExpiry();

        [DataMember]
        public PasswordComplexity PasswordComplexity { get; set; } = new PasswordComplexity();
    }
}
