using System;
using TalraLio.Rest.Client.Tasks.Models.Workflow;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// A representation of Workflow Options.
    /// </summary>
    public class WorkflowStepOptionReference
    {
        /// <summary>
        /// The unique identifier of the Workflow Option.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The name of the Workflow Option.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The identifier of the Workflow Step.
        /// </summary>
        public Guid? WorkflowStepId { get; set; }

        /// <summary>
        /// The workflow's Option Scope.
        /// </summary>
        public WorkflowStepOptionType OptionType { get; set; }

    }
}
