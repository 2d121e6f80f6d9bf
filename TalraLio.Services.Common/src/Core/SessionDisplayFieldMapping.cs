using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    /// <summary>
    /// This class represents the properties of a session mapping in a profiling document type
    /// </summary>
    [DataContract]
    public class SessionDisplayFieldMapping
    {
        /// <summary>
        /// Links a session display field to the field it shows and its position among the mapped
        /// fields.
        /// </summary>
        [DataMember]
        public Guid DisplayFieldGuid { get; set; }
        [DataMember]
        public string DisplayName { get; set; }
        [DataMember]
        public string FieldId { get; set; }
        [DataMember]
        public int FieldOrder { get; set; }
    }
}
