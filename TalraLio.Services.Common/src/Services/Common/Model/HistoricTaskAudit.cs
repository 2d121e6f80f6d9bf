/*
 * A serializable audit record that ties a task, user, department, optional company, workflow,
 * state and optional step to a start and end time and a deadline status string; unknown members
 * are kept in ExtensionData.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class HistoricTaskAudit : IExtensibleDataObject
    {
        [DataMember]
        public long AuditId { get; set; }

        [DataMember]
        public Guid TaskGuid { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public Guid DepartmentId { get; set; }

        [DataMember]
        public Guid? CompanyId { get; set; }

        [DataMember]
        public Guid? WorkflowStepId { get; set; }

        [DataMember]
        public string WorkflowStepName { get; set; }

        /// <summary>
        /// StartTime and EndTime are non-nullable, so an unset value is DateTimeOffset.MinValue
        /// rather than null.
        /// </summary>
        [DataMember]
        public DateTimeOffset StartTime { get; set; }

        [DataMember]
        public DateTimeOffset EndTime { get; set; }

        [DataMember]
        public Guid StateId { get; set; }

        [DataMember]
        public Guid WorkflowId { get; set; }

        [DataMember]
        public Guid? WorkStateId { get; set; }

        [DataMember]
        public string DeadlineStatus { get; set; }
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
