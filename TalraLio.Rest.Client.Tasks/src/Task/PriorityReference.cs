using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// The priority on a task. Order is the value that ranks tasks within a queue.
    /// </summary>
    public class PriorityReference
    {
        /// <summary>
        /// Unique identifier of the priority.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// A string containing the display name of the priority.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// An integer containinth numerical value of the priority used to determine the order within a queue.
        /// </summary>
        public int Order { get; set; }
    }
}
