using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// A reference to Work Type assigned to a task.
    /// </summary>
    public class WorkTypeReference
    {
        /// <summary>
        /// Unique identifier of the work type.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the work type.
        /// </summary>
        public string Name { get; set; }
    
    }
}
