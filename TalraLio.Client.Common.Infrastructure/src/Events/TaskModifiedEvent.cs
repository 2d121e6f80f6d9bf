using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Event Args for the TaskModifiedEvent
    /// </summary>
    public class TaskModifiedEventArgs
    {
        /// <summary>
        /// Defaults to false, so a publisher that wants true must set it explicitly.
        /// </summary>
        public bool CanUnlockTask { get; set; }
    }

    /// <summary>
    /// Raised when a TalraLio task has been modified.
    /// </summary>
    public class TaskModifiedEvent : PubSubEvent<TaskModifiedEventArgs>
    {
    }
}
