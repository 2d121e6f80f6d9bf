/*
 * Records one audit entry for a workflow step type. It combines the shared audit fields with the
 * type's id, name, optional icon and visibility flag, all serialized as DataContract members.
 */
namespace TalraLio.Services.Common.Model.Audit
{
    using System;
    using System.Runtime.Serialization;
    using TalraLio.NetCommon;

    [DataContract]
    public class AuditWorkflowStepType : IAuditModel
    {
        [DataMember]
        public int AuditId { get; set; }

        [DataMember]
        public Guid WorkflowStepTypeId { get; set; }

        [DataMember]
        public bool Active { get; set; }

        [DataMember]
        public int Action { get; set; }

        [DataMember]
        public Guid ActionById { get; set; }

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
        public string Name { get; set; }

        /// <summary>
        /// Nullable, so a step type may have no icon.
        /// </summary>
        [DataMember]
        public Guid? IconId { get; set; }

        [DataMember]
        public bool Visible { get; set; }

        /// <summary>
        /// Not a DataMember, so this property is never written as a contract element.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
