namespace TalraLio.Client.Module.Recorder.Events
{
    using System.Diagnostics.CodeAnalysis;
    using TalraLio.Client.Models;
    using Microsoft.Practices.Prism.PubSubEvents;

    /// <summary>
    /// Represents a publish subscribe event which indicates when a task has been updated.
    /// <see cref="PubSubEvent{TPayload}" />
    /// </summary>
    /// <remarks>
    /// Used to notify the save to cloud button that a task has been updated and it should now be active.
    /// </remarks>
    [ExcludeFromCodeCoverage]
    public class TaskUpdatedEvent : PubSubEvent<TaskUpdatedEventArgs>
    {
    }

    /// <summary>
    /// Represents an event argument for when a task has been updated.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TaskUpdatedEventArgs
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskUpdatedEventArgs" /> class.
        /// </summary>
        /// <param name="task">The task that has been updated.</param>
        public TaskUpdatedEventArgs(ITaskViewModel task)
        {
            // The task is stored as given; the setter is private, so the payload is fixed once the
            // event is published.
            this.Task = task;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the task that has been updated.
        /// </summary>
        public ITaskViewModel Task { get; private set; }

        #endregion Properties
    }
}
