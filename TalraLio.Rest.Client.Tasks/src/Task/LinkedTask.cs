using System;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// A link from this task to another task, with the kind of link given by TaskType.
    /// </summary>
    public class LinkedTask
    {
        /// <summary>
        /// Identifier of the related task.
        /// </summary>
        public Guid TaskId { get; set; }

        /// <summary>
        /// Type of the linked task.
        /// </summary>
        public LinkedTaskType TaskType { get; set; }
    }
}
