namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// A null Workflow leaves the choice to the service.
    /// </summary>
    public class TaskSplitAutoAssignedProperties
    {
        /// <summary>
        /// Determines whether the workflow will be automatically assigned
        /// to the task upon creation.
        /// </summary>
        public bool? Workflow { get; set; }
    }
}
