using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Tasks.Models.Workflow
{
    /// <summary>
    /// Defines a process that defines a Task's life-cycle.
    /// </summary>
    public class Workflow
    {
        /// <summary>
        /// The identifier of the workflow.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The name of the workflow.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The description of the workwflow.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The display text for the worker to perform the next action.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// The position in a list.
        /// </summary>
        public short SortOrder { get; set; }

        /// <summary>
        /// Icon to display for the task in queues and Task Info Area.
        /// </summary>
        public Guid IconId { get; set; }

        /// <summary>
        /// The steps within the workflow
        /// </summary>
        public ICollection<WorkflowStep> Steps { get; set; }

    }
}
