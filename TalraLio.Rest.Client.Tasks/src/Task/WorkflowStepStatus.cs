using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// The representation of the Workflow's status
    /// </summary>
    public class WorkflowStepStatus 
    {
        /// <summary>
        /// The identifier of the message to be displayed.
        /// </summary>
        public Guid? MessageId { get; set; }

        /// <summary>
        /// The identifier of the Icon to represent the status.
        /// </summary>
        public Guid? IconId { get; set; }
    }
}
