/*
 * Flat sync form of an activity. Where the other Activity nests ActivityClassRef, TaskRef and
 * UserRef objects, this one holds only their ids, plus user-department, customer-department and
 * company ids.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture.Sync
{
    [DataContract]
    public class Activity : IExtensibleDataObject
    {
        [DataMember]
        public Int64 Id { get; set; }

        [DataMember]
        public Int64 ClassId { get; set; }

        [DataMember]
        public DateTimeOffset StartTime { get; set; }

        [DataMember]
        public DateTimeOffset EndTime { get; set; }

        [DataMember]
        public Guid TaskId { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public Guid UserDeptId { get; set; }

        [DataMember]
        public String Action { get; set; }

        [DataMember]
        public Boolean Billable { get; set; }

        [DataMember]
        public Boolean Deleted { get; set; }

        /// <summary>
        /// CompanyId is the only nullable id here; the plain Guid ids read as Guid.Empty when they
        /// are not set.
        /// </summary>
        [DataMember] 
        public Guid? CompanyId { get; set; }

        [DataMember] 
        public Guid CustomerId { get; set; }

        [DataMember] 
        public Guid CustomerDeptId { get; set; }

        [DataMember] 
        public Guid AddedById { get; set; }

        [DataMember] 
        public String DeadlineStatus { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
