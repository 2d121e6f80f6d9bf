using AutoMapper;
using TalraLio.Client.API.Data.Model.Profiling;
using TalraLio.Client.API.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Security;
using System.Security.Principal;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Cached user profile. The constructor fills both collections so callers can add to them
    /// without null checks.
    /// </summary>
    [Table("User")]
    public class User : BaseModel
    {
        public User()
        {
            this.Workflows = new List<Workflow>();
            WorkTypes = new List<TalraLio.Client.API.Data.Model.Profiling.WorkType>();
        }

        [Key, Column("Id")]
        public Guid Id { get; set; }

        /// <summary>
        /// These properties carry no Column attributes, so EF maps them by convention under their
        /// own names.
        /// </summary>
        public Guid DepartmentGuid { get; set; }

        public string DepartmentName { get; set; }

        public string DisplayName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public int Type { get; set; }

        public Guid? OfficeId { get; set; }

        public virtual ICollection<Workflow> Workflows { get; set; }

        public virtual ICollection<TalraLio.Client.API.Data.Model.Profiling.WorkType> WorkTypes { get; set; }

        /// <summary>
        /// Not initialised by the constructor, so it is null until set.
        /// </summary>
        public ICollection<string> UserEmails { get; set; }

        /// <summary>
        /// Roles and site type of the server's user record (set by the mapping profile); the cache schema has no
        /// column for them, so they are not stored.
        /// </summary>
        [NotMapped]
        public TalraLio.NetCommon.UserRole Roles { get; set; }

        /// <summary>
        /// A <see cref="Staff.UserSiteType"/> value.
        /// </summary>
        [NotMapped]
        public int UserSiteType { get; set; }

        /// <summary>
        /// Hash uses only Id; Equals is inherited from BaseModel.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override object[] GetKey()
        { return new object[] { Id }; }
    }
}
