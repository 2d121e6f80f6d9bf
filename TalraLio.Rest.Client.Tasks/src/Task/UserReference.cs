using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// A reference to an existing User.
    /// </summary>
    public class UserReference
    {
        /// <summary>
        /// Identifier of the user.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the user.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Job title of the user.
        /// </summary>
        public string JobTitle { get; set; }

        /// <summary>
        /// Details of the department, the user is associated with. 
        /// </summary>
        public DepartmentReference Department { get; set; }

        /// <summary>
        /// Details of the office, the user is associated with.
        /// </summary>
        public OfficeReference Office { get; set; }
    }
}
