/*
 * Describes one audit entry for a work type as a data contract. It pairs the audit bookkeeping
 * (entry id, action code, acting user, active flag, effective period and add and update times)
 * with a snapshot of the work type's own settings. Only members marked DataMember are serialized.
 */
namespace TalraLio.Services.Common.Model.Audit
{
    using System;
    using System.Runtime.Serialization;
    using TalraLio.NetCommon;

    [DataContract]
    public class AuditWorkType : IAuditModel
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
        /// Nullable, so an entry can have a start in EffectiveFrom and no end. Both effective times
        /// keep their UTC offset, unlike AddedAt and UpdatedAt below.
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
        public Guid WorkTypeId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string SaveLocation { get; set; }

        [DataMember]
        public Guid? WorkflowId { get; set; }

        [DataMember]
        public Guid? PriorityId { get; set; }

        [DataMember]
        public Guid? FormId { get; set; }

        /// <summary>
        /// All three effort fields are nullable, so a work type can leave effort unset instead of
        /// storing a number.
        /// </summary>
        [DataMember]
        public int? EffortEstimateType { get; set; }

        [DataMember]
        public int? DefaultEffort { get; set; }

        [DataMember]
        public double? EffortMultiplier { get; set; }

        [DataMember]
        public bool Disabled { get; set; }

        [DataMember]
        public int Usage { get; set; }

        [DataMember]
        public bool DeadlineManagement { get; set; }

        [DataMember]
        public bool IsGlobal { get; set; }

        [DataMember]
        public int Version { get; set; }

        [DataMember]
        public int DocumentTypeId { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so it is not written as a named element of the contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
