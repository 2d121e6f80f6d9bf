/*
 * Audit record of one parent-child link, holding only two Guids and a Deleted flag beside the
 * shared audit fields. Each record therefore stands for a single pair of ids, not a whole tree.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Audit
{
    [DataContract]
    public class AuditGroupHierarchy : IAuditModel, IExtensibleDataObject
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

        /// <summary>
        /// Both ends are non-nullable, so every record carries both a parent value and a child
        /// value.
        /// </summary>
        [DataMember]
        public Guid ParentId { get; set; }

        [DataMember]
        public Guid ChildId { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
