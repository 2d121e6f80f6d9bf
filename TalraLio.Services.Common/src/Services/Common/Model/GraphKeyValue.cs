using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Definition of a Graph Key Value.
    /// </summary>
    [DataContract]
    public class GraphKeyValue
    {
        /// <summary>
        /// Gets or sets the key id.
        /// </summary>
        /// <value>
        /// The key id.
        /// </value>
        [DataMember]
        public Guid KeyId { get; set; }

        /// <summary>
        /// Gets or sets the name of the key.
        /// </summary>
        /// <value>
        /// The name of the key.
        /// </value>
        [DataMember]
        public string KeyName { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        [DataMember]
        public int Value { get; set; }
    }
}
