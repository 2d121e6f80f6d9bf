/*
 * Department search condition narrowed further by user role, an optional department id and whether
 * external users are included.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    [DataContract]
    public class UserDeptSearchCondition : DeptSearchCondition
    {
        [DataMember]
        public int UserRole { get; set; }

        [DataMember]
        public Guid? DeptId { get; set; }

        [DataMember]
        public bool IncludeExternalUsers { get; set; }
    }
}
