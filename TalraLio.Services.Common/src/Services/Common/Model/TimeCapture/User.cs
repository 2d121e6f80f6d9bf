/*
 * Data contract for a user: identity, job title, numeric type and role codes, company and
 * department links, office, department history, creation and deletion dates, and a deleted flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.TimeCapture
{
    [DataContract]
    public class User : IExtensibleDataObject
    {
        [DataMember] public Guid Id { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string JobTitle { get; set; }

        [DataMember] public int Type { get; set; }
        [DataMember] public int Role { get; set; }

        /// <summary>
        /// CompanyId is optional, while DepartmentId is a plain Guid that is Guid.Empty when unset.
        /// </summary>
        [DataMember] public Guid? CompanyId { get; set; }
        [DataMember] public Guid DepartmentId { get; set; }
        [DataMember] public DepartmentRef Department { get; set; }
        [DataMember] public OfficeRef Office { get; set; }
        [DataMember] public IEnumerable<UserDepartmentRef> DeptHistory { get; set; }
        /// <summary>
        /// Not marked DataMember; it implements IExtensibleDataObject to keep unknown members.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember] public DateTimeOffset? CreationDate { get; set; }
        [DataMember] public DateTimeOffset? DeletionDate { get; set; }
        [DataMember] public bool Deleted { get; set; }
    }
}
