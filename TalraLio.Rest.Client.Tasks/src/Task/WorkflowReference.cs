using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// A reference to Workflow.
    /// </summary>
    public class WorkflowReference 
    {
        /// <summary>
        /// Identifier of the workflow.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the workflow.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Reference to the current step of the workflow the Task is in.
        /// </summary>
        public WorkflowStepReference CurrentStep { get; set; }

    }
}
