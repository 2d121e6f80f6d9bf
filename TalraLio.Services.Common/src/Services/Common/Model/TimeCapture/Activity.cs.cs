/*
 * Holds one captured activity, a time span with its class, task, user, customer, adder, department
 * and flags, in a form DataContractSerializer can read and write. Only members marked DataMember
 * are serialized. ExtensionData, through IExtensibleDataObject, keeps members the contract does
 * not know, so they survive a read and write back.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    [DataContract]
    public class Activity: IExtensibleDataObject
    {
        [DataMember]
        public Int64 Id { get; set; }

        [DataMember]
        public ActivityClassRef Class { get; set; }

        /// <summary>
        /// Nothing here checks that EndTime comes after StartTime; each DateTimeOffset keeps its
        /// own UTC offset.
        /// </summary>
        [DataMember]
        public DateTimeOffset StartTime { get; set; }

        [DataMember]
        public DateTimeOffset EndTime { get; set; }

        [DataMember]
        public TaskRef Task { get; set; }

        /// <summary>
        /// UserId and User are serialized separately, and nothing here keeps User.Id equal to
        /// UserId.
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public UserRef User { get; set; }

        [DataMember]
        public String Action { get; set; }

        [DataMember]
        public Boolean Billable { get; set; }

        [DataMember]
        public Boolean Overflow { get; set; }

        [DataMember]
        public Boolean Local { get; set; }

        [DataMember]
        public Boolean Modified { get; set; }

        [DataMember]
        public String Notes { get; set; }

        [DataMember]
        public Int32 Version { get; set; }

        [DataMember]
        public Boolean Deleted { get; set; }
        [DataMember]
        public UserRef Customer { get; set; }
        [DataMember]
        public UserRef AddedBy { get; set; }
        [DataMember]
        public DepartmentRef Department { get; set; }
        [DataMember]
        public String DeadlineStatus { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
