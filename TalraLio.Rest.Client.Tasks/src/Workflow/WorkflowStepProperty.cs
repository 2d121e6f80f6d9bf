namespace TalraLio.Rest.Client.Tasks.Models.Workflow
{
    /// <summary>
    /// The properties which determine whether the Task can be voiced in or to be only viewed in by the Task's author.
    /// </summary>
    public class WorkflowStepProperty
    {
        /// <summary>
        /// A type indicating whether it can be voiced in or to be only viewed in by the task's author.
        /// </summary>
        public WorkflowStepPropertyType Type { get; set; }

        /// <summary>
        /// Flag to inidcated whether the task can be voiced in or is only viewable by the task's author.
        /// </summary>
        public string Value { get; set; }
    }
}
