using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Definition of a HistoricOffice.
    /// </summary>
    [DataContract]
    public class HistoricOffice : IModel, IExtensibleDataObject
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
        /// Gets or sets the city.
        /// </summary>
        /// <value>
        /// The city.
        /// </value>
        [DataMember]
        public string City { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
        [DataMember]
        public string State { get; set; }

        /// <summary>
        /// Gets or sets the country.
        /// </summary>
        /// <value>
        /// The country.
        /// </value>
        [DataMember]
        public string Country { get; set; }

        /// <summary>
        /// Gets or sets the created.
        /// </summary>
        /// <value>
        /// The created.
        /// </value>
        [DataMember]
        public DateTimeOffset Created { get; set; }

        /// <summary>
        /// Gets or sets the deleted.
        /// </summary>
        /// <value>
        /// The deleted.
        /// </value>
        [DataMember]
        public DateTimeOffset? Deleted { get; set; }

        /// <summary>
        /// Gets or sets the company identifier.
        /// </summary>
        /// <value>
        /// The company identifier.
        /// </value>
        [DataMember]
        public Guid? CompanyId { get; set; }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        /// <value>
        /// The timestamp.
        /// </value>
        [DataMember]
        public Byte[] Timestamp { get; set; }

        /// <summary>
        /// Created and Deleted use DateTimeOffset, unlike HistoricDepartment's DateTime, so the
        /// offset travels with the value. A null Deleted means the office has no deletion time.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
