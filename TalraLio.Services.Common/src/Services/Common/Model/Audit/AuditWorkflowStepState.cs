/*
 * Records one audit entry for a state within a workflow step. It carries the same audit fields as
 * the other audit models, plus the workflow, step and state ids, an optional target step, an
 * ordering value and a name.
 */
namespace TalraLio.Services.Common.Model.Audit
{
    using System;
    using System.Runtime.Serialization;
    using TalraLio.NetCommon;

    [DataContract]
    public class AuditWorkflowStepState : IAuditModel
    {
        [DataMember]
        public int AuditId { get; set; }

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
        public Guid WorkflowId { get; set; }

        [DataMember]
        public Guid StepId { get; set; }

        [DataMember]
        public Guid StateId { get; set; }

        [DataMember]
        public Guid StateType { get; set; }

        /// <summary>
        /// Nullable, so an entry may name no target step.
        /// </summary>
        [DataMember]
        public Guid? TargetStepId { get; set; }

        /// <summary>
        /// Held as a short, so ordering values range from -32768 to 32767, or null when unset.
        /// </summary>
        [DataMember]
        public short? Order { get; set; }

        [DataMember]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
