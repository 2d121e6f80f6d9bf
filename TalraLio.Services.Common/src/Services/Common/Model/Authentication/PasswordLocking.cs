/*
 * Account locking settings: an Enabled flag, an attempt limit that starts at 3 when the object is
 * built with new, and an optional DurationHours that may be null.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Authentication
{
    [DataContract]
    public class PasswordLocking
    {
        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public int MaxAttempts { get; set; } = DefaultMaxAttemptsBeforeAccountLocked;

        [DataMember]
        public int? DurationHours { get; set; }

        public static readonly int DefaultMaxAttemptsBeforeAccountLocked = 3;
    }
}
