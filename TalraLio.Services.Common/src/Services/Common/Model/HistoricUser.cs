using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Definition of a HistoricUser.
    /// </summary>
    [DataContract]
    public class HistoricUser : IModel, IExtensibleDataObject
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
        /// Gets or sets the job title.
        /// </summary>
        /// <value>
        /// The job title.
        /// </value>
        [DataMember]
        public string JobTitle { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the office identifier.
        /// </summary>
        /// <value>
        /// The office identifier.
        /// </value>
        [DataMember]
        public Guid? OfficeId { get; set; }

        /// <summary>
        /// Gets or sets the department identifier.
        /// </summary>
        /// <value>
        /// The department identifier.
        /// </value>
        [DataMember]
        public Guid? DepartmentId { get; set; }

        /// <summary>
        /// Gets or sets the company identifier.
        /// </summary>
        /// <value>
        /// The company identifier.
        /// </value>
        [DataMember]
        public Guid? CompanyId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is author.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is author; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsAuthor { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is work admin.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is work admin; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsWorkAdmin { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is assistant.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is assistant; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsAssistant { get; set; }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        /// <value>
        /// The timestamp.
        /// </value>
        [DataMember]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the shift group identifier.
        /// </summary>
        /// <value>
        /// The shift group identifier.
        /// </value>
        [DataMember]
        public Guid? ShiftGroupId { get; set; }

        /// <summary>
        /// Gets or sets the time zone.
        /// </summary>
        /// <value>
        /// The time zone.
        /// </value>
        [DataMember]
        public string Timezone { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [DataMember]
        public int Type { get; set; }

        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        /// <value>
        /// The creation date.
        /// </value>
        [DataMember]
        public DateTimeOffset? CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the deletion date.
        /// </summary>
        /// <value>
        /// The deletion date.
        /// </value>
        [DataMember]
        public DateTimeOffset? DeletionDate { get; set; }

        /// <summary>
        /// Gets or sets whether the user is deleted.
        /// </summary>
        /// <value>
        /// Indicates whether the user has been deleted.
        /// </value>
        [DataMember]
        public bool Deleted { get; set; }

        /// <summary>
        /// Deleted and DeletionDate are separate members, and nothing here keeps them consistent.
        /// Code reading one cannot assume the other matches. CreationDate is nullable here, while
        /// tasks and offices require a creation time. IsAuthor, IsWorkAdmin and IsAssistant are
        /// independent flags, so more than one can be true. Timestamp is an opaque array to copy,
        /// not to interpret. ExtensionData keeps members unknown to this version so they are not
        /// dropped when the user is sent back.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
