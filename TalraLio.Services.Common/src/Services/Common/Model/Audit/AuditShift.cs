/*
 * Audit record of a shift: the shared audit fields plus its id, name, version, a public flag and a
 * Deleted flag.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Audit
{
    [DataContract]
    public class AuditShift : IAuditModel, IExtensibleDataObject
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

        /// <summary>
        /// EffectiveTo is nullable while EffectiveFrom always has a value, so a record may have a
        /// start but no end.
        /// </summary>
        [DataMember]
        public DateTimeOffset? EffectiveTo { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public DateTime AddedAt { get; set; }

        [DataMember]
        public DateTime UpdatedAt { get; set; }

        [DataMember]
        public Guid ShiftId { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Version is a plain int carried as given; this type neither increments nor compares it.
        /// </summary>
        [DataMember]
        public int Version { get; set; }

        [DataMember]
        public bool IsPublic { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
