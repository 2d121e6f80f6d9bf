/*
 * Sync form of a user, with department, office, company and shift group ids, integer Type and Role
 * codes, a timezone name and creation and deletion dates.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture.Sync
{
    [DataContract]
    public class User : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public String JobTitle { get; set; }
        /// <summary>
        /// DepartmentId is a plain, non-nullable Guid, while OfficeId, CompanyId and ShiftGroupId
        /// may be null.
        /// </summary>
        [DataMember]
        public Guid DepartmentId { get; set; }
        [DataMember]
        public Guid? OfficeId { get; set; }
        [DataMember]
        public Guid? CompanyId { get; set; }
        [DataMember]
        public Int32 Type { get; set; }
        [DataMember]
        public Int32 Role { get; set; }
        [DataMember]
        public Guid? ShiftGroupId { get; set; }
        [DataMember]
        public String Timezone { get; set; }
        [DataMember]
        public DateTimeOffset? CreationDate { get; set; }

        /// <summary>
        /// DeletionDate and Deleted are separate members, and nothing here keeps them consistent.
        /// </summary>
        [DataMember] 
        public DateTimeOffset? DeletionDate { get; set; }

        [DataMember] 
        public Boolean Deleted { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
