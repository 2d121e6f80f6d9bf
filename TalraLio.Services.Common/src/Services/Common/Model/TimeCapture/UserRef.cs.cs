using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    /// <summary>
    /// Lightweight User for use in Activities
    /// </summary>
    [DataContract]
    public class UserRef: IExtensibleDataObject
    {
        /// <summary>
        /// Compact user carried in activities and tasks.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public DepartmentRef Department { get; set; }
        /// <summary>
        /// What is this user's role. Admin/User/Billing Admin
        /// </summary>
        [DataMember]
        public Int32 Role { get; set; }
        /// <summary>
        /// Both dates are nullable, while Deleted is a separate flag that need not agree with
        /// DeletionDate.
        /// </summary>
        [DataMember]
        public DateTimeOffset? CreationDate { get; set; }
        [DataMember]
        public DateTimeOffset? DeletionDate { get; set; }
        [DataMember]
        public bool Deleted { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
