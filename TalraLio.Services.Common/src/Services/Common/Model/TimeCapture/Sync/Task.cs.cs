/*
 * Flat sync form of a task. It has the same descriptive members as the TimeCapture Task, but it
 * carries customer, department, requestor and creator as Guid ids rather than UserRef and
 * DepartmentRef objects.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture.Sync
{
    [DataContract]
    public class Task: IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public String ReferenceId { get; set; }

        [DataMember]
        public String WorkType { get; set; }

        [DataMember]
        public String Title { get; set; }

        [DataMember]
        public String Client { get; set; }

        [DataMember]
        public String Matter { get; set; }

        /// <summary>
        /// EffortEstimate is an Int32, and no unit is stated here.
        /// </summary>
        [DataMember]
        public Int32 EffortEstimate { get; set; }

        [DataMember]
        public String ExternalId { get; set; }

        [DataMember]
        public Int32 DocumentCount { get; set; }

        [DataMember]
        public DateTimeOffset CreationDate { get; set; }

        /// <summary>
        /// SentDate and CompletionDate are nullable; null means no such time is recorded.
        /// </summary>
        [DataMember]
        public DateTimeOffset? SentDate { get; set; }

        [DataMember]
        public DateTimeOffset? CompletionDate { get; set; }

        [DataMember]
        public Boolean Deleted { get; set; }

        [DataMember] 
        public Guid? CompanyId { get; set; }

        [DataMember] 
        public Guid CustomerId { get; set; }

        [DataMember] 
        public Guid DepartmentId { get; set; }

        /// <summary>
        /// RequestorId and CompanyId may be null. CustomerId, DepartmentId and CreatedById are
        /// plain Guids that read as Guid.Empty when they are not set.
        /// </summary>
        [DataMember] 
        public Guid? RequestorId { get; set; }

        [DataMember] 
        public Guid CreatedById { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
