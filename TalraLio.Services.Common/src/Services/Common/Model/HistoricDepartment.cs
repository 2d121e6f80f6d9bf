using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Definition of a HistoricDepartment.
    /// </summary>
    [DataContract]
    public class HistoricDepartment : IModel, IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the created date.
        /// </summary>
        /// <value>
        /// The created date.
        /// </value>
        [DataMember]
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets the deleted date.
        /// </summary>
        /// <value>
        /// The deleted date.
        /// </value>
        [DataMember]
        public DateTime? DeletedDate { get; set; }

        /// <summary>
        /// Gets or sets the company identifier.
        /// </summary>
        /// <value>
        /// The company identifier.
        /// </value>
        [DataMember]
        public Guid? CompanyId { get; set; }

        /// <summary>
        /// Gets or sets the shift group identifier.
        /// </summary>
        /// <value>
        /// The shift group identifier.
        /// </value>
        [DataMember]
        public Guid? ShiftGroupId { get; set; }

        /// <summary>
        /// Gets or sets the timezone.
        /// </summary>
        /// <value>
        /// The timezone.
        /// </value>
        [DataMember]
        public string Timezone { get; set; }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        /// <value>
        /// The timestamp.
        /// </value>
        [DataMember]
        public Byte[] Timestamp { get; set; }

        /// <summary>
        /// Timestamp is an opaque byte array copied as-is. Compare it by content, not by reference.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
