using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// Data Transfer Object used within the task split operation.
    /// </summary>
    public class TaskSplit
    {
        /// <summary>
        /// The list of attachments to be migrated to the task being created.
        /// </summary>
        public List<Guid> Attachments { get; set; } = new List<Guid>();

        /// <summary>
        /// The name of the task being created within the split operation.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The workflow that will be assigned to this task.
        /// </summary>
        public Guid WorkflowId { get; set; }

        /// <summary>
        /// Flag to determine whether the workflow field is auto-assigned to this specific task. 
        /// </summary>
        public TaskSplitAutoAssignedProperties AutoAssignedProperties { get; set; }

        /// <summary>
        /// The priority that will be assigned to this task.
        /// </summary>
        public Guid PriorityId { get; set; }

        /// <summary>
        /// The date by which this task is required.
        /// </summary>
        public DateTimeOffset? RequiredBy { get; set; }

        /// <summary>
        /// The instruction for the worker who will be completing this task.
        /// </summary>
        public string Instruction { get; set; }

        /// <summary>
        /// The offset of the parent task's audio to begin splitting from.
        /// </summary>
        public TimeSpan? AudioOffset { get; set; }

        /// <summary>
        /// The length of audio to split from the parent's task.
        /// </summary>
        public TimeSpan? AudioLength { get; set; }
    }
}
