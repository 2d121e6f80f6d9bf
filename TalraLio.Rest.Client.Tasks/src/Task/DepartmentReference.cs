using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// A reference to Department.
    /// </summary>
    public class DepartmentReference
    {
        /// <summary>
        /// Identifier of the department.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the department.
        /// </summary>
        public string Name { get; set; }
    }
}
