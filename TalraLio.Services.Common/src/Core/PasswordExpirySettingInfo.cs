/*
 * Data contract holding whether password expiry is on and its length in days.
 */
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    [DataContract]
    public class PasswordExpirySettingInfo
    {
        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public int ExpiryLengthDays { get; set; }
    }
}
