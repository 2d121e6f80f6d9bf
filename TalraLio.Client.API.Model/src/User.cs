/*
 * User profile: names, emails, department and office, job title, relationships to other users,
 * shift hours, timezone and contact info. Type is a raw integer kept beside the UserType enum
 * property. OfficeId is nullable while DepartmentId is not.
 */
using System;
using System.Collections.Generic;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Model
{
    public class User
    {
        public string DisplayName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public ICollection<string> UserEmails { get; set; }

        public string DepartmentName { get; set; }

        public int Type { get; set; }

        public UserType UserType { get; set; }

        public Guid DepartmentId { get; set; }

        public Guid UserGuid { get; set; }

        public string JobTitle { get; set; }

        public Guid? OfficeId { get; set; }

        public string OfficeName { get; set; }

        public List<UserRelationship> Relationships { get; set; }

        public UserShift ShiftHours { get; set; }
        
        public string Timezone { get; set; }

        public ContactInfo ContactInfo { get; set; }
    }
}
