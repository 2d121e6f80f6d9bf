/*
 * Audit row for a user's work hour that implements IAuditModel and is serializable as a data
 * contract. Audit members (AuditId, Action, ActionById, Active, the effective range, Timestamp,
 * AddedAt, UpdatedAt) sit next to a copy of the work-hour members.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture.Audit
{
    [DataContract]
    public class AuditUserWorkHour : IAuditModel, IExtensibleDataObject
    {
        [DataMember]
        public Int32 AuditId { get; set; }

        [DataMember]
        public Int32 Action { get; set; }

        [DataMember]
        public Guid ActionById { get; set; }

        [DataMember]
        public Boolean Active { get; set; }

        [DataMember]
        public DateTimeOffset EffectiveFrom { get; set; }

        /// <summary>
        /// EffectiveTo is nullable, so null means no end of the effective range is recorded.
        /// </summary>
        [DataMember]
        public DateTimeOffset? EffectiveTo { get; set; }

        [DataMember]
        public Byte[] Timestamp { get; set; }

        /// <summary>
        /// AddedAt and UpdatedAt are DateTime values with no offset, unlike the DateTimeOffset
        /// members in this class.
        /// </summary>
        [DataMember]
        public DateTime AddedAt { get; set; }

        [DataMember]
        public DateTime UpdatedAt { get; set; }

        [DataMember]
        public Int64 UserWorkHourId { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public DateTimeOffset StartTime { get; set; }

        [DataMember]
        public DateTimeOffset EndTime { get; set; }

        [DataMember]
        public Boolean Absence { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
