namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// Locking details of the task.
    /// </summary>
    public class TaskReferenceLock
    {
        /// <summary>
        /// Flag if the task is locked.
        /// </summary>
        public bool Locked { get; set; }

        /// <summary>
        /// User locking the task.
        /// </summary>
        public TaskReferenceUser LockedBy { get; set; }
    }
}
