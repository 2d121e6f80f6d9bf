/*
 * Carries one audit record of an activity class across a DataContract boundary: nine shared audit
 * fields, AuditId through UpdatedAt, followed by the class's own values. Only members marked
 * DataMember are written, and each is written under its property name. Renaming a property
 * therefore changes its serialized name, and older payloads stop filling it.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Audit
{
    [DataContract]
    public class AuditActivityClass : IAuditModel, IExtensibleDataObject
    {
        [DataMember]
        public int AuditId { get; set; }

        [DataMember]
        public int Action { get; set; }

        [DataMember]
        public Guid ActionById { get; set; }

        [DataMember]
        public bool Active { get; set; }

        [DataMember]
        public DateTimeOffset EffectiveFrom { get; set; }

        [DataMember]
        public DateTimeOffset? EffectiveTo { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public DateTime AddedAt { get; set; }

        [DataMember]
        public DateTime UpdatedAt { get; set; }

        [DataMember]
        public long ActivityClassId { get; set; }

        [DataMember]
        public Guid? ExternalId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool Billable { get; set; }

        [DataMember]
        public int Version { get; set; }

        [DataMember]
        public bool Global { get; set; }

        [DataMember]
        public bool Default { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public Guid? CompanyId { get; set; }

        /// <summary>
        /// DataContractSerializer fills this with any elements the type does not declare and writes
        /// them back out on serialization, so unknown members survive a read followed by a
        /// re-write.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
