/*
 * Describes a user by name fields, job title, department, office, emails, roles, type, contact
 * info, relationships and flags.
 */
using System;

namespace TalraLio.Rest.Client.Org.Models
{
    public class UserResponse
    {
        public Guid Id { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string JobTitle { get; set; }
        /// <summary>
        /// Department, Office, ContactInfo, UserRelationships and Flags start as empty objects or
        /// arrays, so reading them does not hit null. Emails and Roles have no initializer and are
        /// null until they are set.
        /// </summary>
        public DepartmentReference Department { get; set; } = new DepartmentReference();
        public OfficeReference Office { get; set; } = new OfficeReference();
        public UserEmailReference[] Emails { get; set; }
        public UserRole[] Roles { get; set; }
        public UserType Type { get; set; }
        public ContactInfoResponse ContactInfo { get; set; } = new ContactInfoResponse();
        public UserRelationship[] UserRelationships { get; set; } = Array.Empty<UserRelationship>();
        public UserFlags Flags { get; set; } = new UserFlags();
    }
}
