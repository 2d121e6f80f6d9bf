using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Carries a task's link to an outside system. This type has no Equals override, so any
    /// matching by identity has to compare Id and DestinationId by hand.
    /// </summary>
    [DataContract]
    public class ExternalReference : IExtensibleDataObject
    {
        /// <summary>
        /// Gets or sets work guid from e3p
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets ExternalId
        /// </summary>
        [DataMember]
        public string ExternalId { get; set; }

        /// <summary>
        /// Gets or sets work guid
        /// </summary>
        [DataMember]
        public Guid TaskId { get; set; }

        /// <summary>
        /// Gets or sets ExternalType (SystemAlertMessage or ChangeRequest)
        /// </summary>
        [DataMember]
        public int ExternalType { get; set; }

        /// <summary>
        /// Gets or sets site/def/dataOutput/destination id. This is not
        /// unique on its own. Combine Id and DestinationId to get a
        /// unique identifier.
        /// </summary>
        [DataMember]
        public string DestinationId { get; set; }

        /// <summary>
        /// Gets or sets ExternalReference creation date time.
        /// </summary>
        [DataMember]
        public DateTime Created { get; set; }

        /// <summary>
        /// gets or sets status of work update, 1 - success, 0 - failed
        /// </summary>
        [DataMember]
        public int State { get; set; }

        /// <summary>
        /// Gets or sets correlationid - message identification
        /// </summary>
        [DataMember]
        public string CorrelationId { get; set; }

        /// <summary>
        /// gets or sets the extension data object
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
