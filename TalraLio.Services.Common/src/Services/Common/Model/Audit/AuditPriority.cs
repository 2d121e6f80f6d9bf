/*
 * Audit record of a priority: its own id, name and description come before the shared audit
 * fields, followed by its colour, default flags, escalation settings and icon. Member order in the
 * class does not set the order on the wire. Without an Order on DataMember, DataContractSerializer
 * writes members alphabetically.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Audit
{
    [DataContract]
    public class AuditPriority : IAuditModel, IExtensibleDataObject
    {
        [DataMember]
        public Guid PriorityId { get; set; }

        [DataMember]
        public int AuditId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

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
        /// TextColour is an int, and this type does not define how it encodes a colour.
        /// </summary>
        [DataMember]
        public int TextColour { get; set; }

        [DataMember]
        public bool Default { get; set; }

        [DataMember]
        public bool DefaultDueBy { get; set; }

        /// <summary>
        /// Escalation settings are spread over EscalateTo, EscalateTime, EscalateDays, EscalateType
        /// and EscalateNonWorkingDays. The first three are nullable, so a record may have a type
        /// but no target, time or day count.
        /// </summary>
        [DataMember]
        public Guid? EscalateTo { get; set; }

        [DataMember]
        public DateTime? EscalateTime { get; set; }

        [DataMember]
        public int? EscalateDays { get; set; }

        [DataMember]
        public int EscalateType { get; set; }

        [DataMember]
        public bool EscalateNonWorkingDays { get; set; }

        [DataMember]
        public Guid IconId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
