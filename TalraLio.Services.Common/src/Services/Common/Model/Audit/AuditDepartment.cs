/*
 * Audit record of a department: the same nine audit fields as the other audit models, followed by
 * the department's own values. ParentId always holds a Guid, while CompanyId and ShiftGroupId are
 * nullable and may be absent.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Audit
{
    [DataContract]
    public class AuditDepartment : IAuditModel, IExtensibleDataObject
    {
        [DataMember]
        public int AuditId { get; set; }

        [DataMember]
        public int Action { get; set; }

        [DataMember]
        public Guid ActionById { get; set; }

        [DataMember]
        public bool Active { get; set; }

        /// <summary>
        /// EffectiveFrom and EffectiveTo are DateTimeOffset, so they keep their offset, while
        /// AddedAt and UpdatedAt are plain DateTime values without one.
        /// </summary>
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
        public Guid DepartmentId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Guid? CompanyId { get; set; }

        /// <summary>
        /// Timezone is kept as free text, and this type applies no format or check to it.
        /// </summary>
        [DataMember]
        public string Timezone { get; set; }

        [DataMember]
        public Guid? ShiftGroupId { get; set; }

        [DataMember]
        public Guid ParentId { get; set; }

        [DataMember]
        public int Version { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
