using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// An Object holding the event arguments associated with the TaskOpenedEvent.
    /// </summary>
    public class TaskOpenedEventArgs
    {
        /// <summary>
        /// Determine if the task is opened.
        /// </summary>
        public bool Opened { get; set; }

        /// <summary>
        /// Sets the task type of the current task being queried.
        /// Set to QUERY by default.
        /// </summary>
        public TaskType TaskType { get; set; } = TaskType.Query;
    }

    /// <summary>
    /// An Object holding the event definition associated with the TaskOpened event.
    /// </summary>
    public class TaskOpenedEvent : PubSubEvent<TaskOpenedEventArgs>
    {
    }
}
