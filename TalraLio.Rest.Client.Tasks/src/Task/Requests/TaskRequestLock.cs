namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// Locking details of the task.
    /// </summary>
    public class TaskRequestLock
    {
        /// <summary>
        /// Flag if the task is locked.
        /// </summary>
        public bool Locked { get; set; }
    }
}
