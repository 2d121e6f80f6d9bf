using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    /// <summary>
    /// This class represents a session display field type in the dictation session
    /// </summary>
    [DataContract]
    public class SessionDisplayField
    {
        /// <summary>
        /// Name of a display field that mappings refer to by its guid.
        /// </summary>
        [DataMember]
        public Guid DisplayFieldGuid { get; set; }
        [DataMember]
        public string FieldName { get; set; }
    }
}
