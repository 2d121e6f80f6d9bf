/*
 * Carries the fields for creating a user, sent as the body of CreateUser.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Org.Models
{
    /// <summary>A new user, with the fields <see cref="UserUpdateRequest"/> can later change.</summary>
    public class UserCreateRequest
    {
        public string UserName { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string JobTitle { get; set; }
        public string Locale { get; set; }
        /// <summary>
        /// Left unset, this is Full, the enum's zero value.
        /// </summary>
        public UserType Type { get; set; }
        public Guid? DepartmentId { get; set; }
        public Guid? OfficeId { get; set; }
        /// <summary>
        /// Both collections start as empty lists, so a caller can add to them without creating one
        /// first.
        /// </summary>
        public ICollection<UserEmailReference> Emails { get; set; } = new List<UserEmailReference>();
        public IList<UserRole> Roles { get; set; } = new List<UserRole>();
    }
}
