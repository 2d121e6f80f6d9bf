using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Tasks.Models.Workflow
{
    /// <summary>
    /// This entity represents a step whin a Workflow.
    /// A step represents an assignment of permissions to perfrom certain actions.
    /// </summary>
    public class WorkflowStep
    {
        /// <summary>
        /// Unique identifier of the workflow step.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The name of the workflow step.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Indicates whether the step is an initial step within the workflow.
        /// </summary>
        public bool IsInitialStep { get; set; }

        /// <summary>
        /// Contains the options for the step. Options specify which actions can be performed against the step.
        /// </summary>
        public ICollection<WorkflowStepOption> StepOptions { get; set; }

        /// <summary>
        /// Contains the properties of the step.  This includes properties to determine whether the task can be voiced in or is only viewable by the task's author.
        /// </summary>
        public IEnumerable<WorkflowStepProperty> StepProperties { get; set; } = new List<WorkflowStepProperty>();
    }
}
