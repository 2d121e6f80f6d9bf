/*
 * A WCF data contract that describes how one profile field is shown.
 */
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    [DataContract]
    public struct ProfileFieldAppearance
    {
        [DataMember]
        public string FieldName;

        [DataMember]
        public string DisplayName;

        [DataMember]
        public bool Visible;

        /// <summary>
        /// These members may be missing on the wire and then deserialize as false or null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool Required;

        [DataMember(IsRequired = false)]
        public int? PositionInTitle;
    }
}
