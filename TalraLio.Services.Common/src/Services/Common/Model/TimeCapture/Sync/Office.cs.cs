/*
 * Sync form of an office, with name, city, state and country strings, a creation time, an optional
 * deletion time and an optional company id.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture.Sync
{
    [DataContract]
    public class Office : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public String City { get; set; }

        [DataMember]
        public String State { get; set; }

        [DataMember]
        public String Country { get; set; }

        [DataMember]
        public DateTimeOffset Created { get; set; }

        /// <summary>
        /// Deleted is a nullable DateTimeOffset, so null stands for an office with no deletion
        /// time.
        /// </summary>
        [DataMember]
        public DateTimeOffset? Deleted { get; set; }

        [DataMember]
        public Guid? CompanyId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
