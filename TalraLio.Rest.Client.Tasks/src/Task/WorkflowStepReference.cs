using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// A representation of a Workflow step.
    /// </summary>
    public class WorkflowStepReference
    {
        /// <summary>
        /// The unique identifier of the Workflow Step.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The name of the Workflow Step. 
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The supported options that can be executed in this Workflow Step.
        /// </summary>
        public ICollection<WorkflowStepOptionReference> Options { get; set; }

        /// <summary>
        /// The Status of the Workflow Step.
        /// </summary>
        public WorkflowStepStatus Status { get; set; }
    }
}
