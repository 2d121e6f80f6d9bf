using System;

namespace TalraLio.Rest.Client.Tasks.Models.WorkType
{
    /// <summary>
    /// A reference to the Workflow
    /// </summary>
    public class WorkflowReference
    {
        /// <summary>
        /// ID of the Workflow.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Name of the Workflow.
        /// </summary>
        public string Name { get; set; }
    }
}
