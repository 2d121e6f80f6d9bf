namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// Locking details of the task.
    /// </summary>
    public class LockReference
    {
        /// <summary>
        /// Flag if the task is locked.
        /// </summary>
        public bool Locked { get; set; }

        /// <summary>
        /// User locking the task.
        /// </summary>
        public UserReference LockedBy { get; set; }
    }
}
