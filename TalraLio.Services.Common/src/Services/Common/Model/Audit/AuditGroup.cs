/*
 * Audit record of a group: the shared audit fields plus the group's id, name, description,
 * optional owner and an int Type. Type and Action are plain ints, so their values pass through
 * serialization unchecked.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Audit
{
    [DataContract]
    public class AuditGroup : IAuditModel, IExtensibleDataObject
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

        /// <summary>
        /// A DateTime holds no offset, so the time zone of AddedAt and UpdatedAt is not part of the
        /// value.
        /// </summary>
        [DataMember]
        public DateTime AddedAt { get; set; }

        [DataMember]
        public DateTime UpdatedAt { get; set; }

        [DataMember]
        public Guid GroupId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Nullable, so a group record may carry no owner at all.
        /// </summary>
        [DataMember]
        public Guid? OwnerId { get; set; }

        [DataMember]
        public int Type { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
