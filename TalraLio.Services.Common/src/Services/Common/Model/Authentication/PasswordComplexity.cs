/*
 * Password rule settings sent through DataContract serialization: two length limits plus six
 * character rules. All six character rules default to true when the object is built with new.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Authentication
{
    [DataContract]
    public class PasswordComplexity
    {
        [DataMember]
        public bool Enabled { get; set; }

        /// <summary>
        /// The setter is private, so only DataContractSerializer assigns this member, when reading;
        /// callers cannot change it.
        /// </summary>
        [DataMember]
        public int MinLength { get; private set; } = DefaultMinimumPasswordLength;

        /// <summary>
        /// Starts at DefaultMaximumPasswordLength, which is 64, while MinLength starts at 10.
        /// </summary>
        [DataMember]
        public int MaxLength { get; private set; } = DefaultMaximumPasswordLength;

        [DataMember]
        public bool RequireUpperCase { get; set; } = true;

        [DataMember]
        public bool RequireLowerCase { get; set; } = true;

        [DataMember]
        public bool RequireNumeric { get; set; } = true;

        [DataMember]
        public bool RequireAlphaNumeric { get; set; } = true;

        [DataMember]
        public bool RequireSymbols { get; set; } = true;

        [DataMember]
        public bool RequireNonRepeatingCharacters { get; set; } = true;

        /// <summary>
        /// DataContractSerializer builds objects without running constructors or initializers. A
        /// payload missing a member therefore leaves 0 or false in it, not these defaults.
        /// </summary>
        public static readonly int DefaultMinimumPasswordLength = 10;
        public static readonly int DefaultMaximumPasswordLength = 64;
    }
}
