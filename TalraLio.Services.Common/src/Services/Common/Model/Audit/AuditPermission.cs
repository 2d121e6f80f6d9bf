/*
 * Audit record pairing one group id with one view id, alongside the shared audit fields and no
 * other data.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Audit
{
    public class AuditPermission : IAuditModel, IExtensibleDataObject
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
        /// GroupId and ViewId are both non-nullable Guids, so each record names exactly one group
        /// and one view.
        /// </summary>
        [DataMember]
        public Guid GroupId { get; set; }

        [DataMember]
        public Guid ViewId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
