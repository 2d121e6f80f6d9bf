/*
 * Password expiry settings: an Enabled flag and a day count that starts at
 * DefaultPasswordExpiryDurationDays, which is 90, when the object is built with new.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Authentication
{
    [DataContract]
    public class PasswordExpiry
    {
        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public int DurationDays { get; set; } = DefaultPasswordExpiryDurationDays;

        public static readonly int DefaultPasswordExpiryDurationDays = 90;
    }
}
