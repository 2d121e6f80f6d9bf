using System;

namespace TalraLio.Rest.Client.Tasks.Models.Workflow
{
    /// <summary>
    /// Represents an action that can be performed within a step in a workflow.
    /// </summary>
    public class WorkflowStepOption
    {
        /// <summary>
        /// Unique identifier of the option.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the option.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Position of the option in a list.
        /// </summary>
        public short SortOrder { get; set; }

        /// <summary>
        /// Indicates the category within the workflow steps display's options are grouped. 
        /// </summary>
        public WorkflowStepOptionType OptionType { get; set; }

    }
}
