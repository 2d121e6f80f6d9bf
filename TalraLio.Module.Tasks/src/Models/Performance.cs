namespace TalraLio.Module.Tasks.Models
{
    using System;

    /// <summary>
    /// Stores the data captured whilst a user is working on a task.
    /// </summary>
    public class Performance
    {
        /// <summary>
        /// Gets or sets the GUID of the state of the performance.
        /// </summary>
        /// <remarks>
        /// Corresponds to the token contained in the task's workflow.
        /// </remarks>
        public Guid StateId { get; set; }

        /// <summary>
        /// Gets or sets the UTC time that the user started working on the task.
        /// </summary>
        public DateTime StartTimeUtc { get; set; }

        /// <summary>
        /// Gets or sets the UTC time that the user finished working on the task.
        /// </summary>
        public DateTime StopTimeUtc { get; set; }

        /// <summary>
        /// Gets or sets the author's time zone offset from UTC
        /// </summary>
        public TimeSpan SourceTimeZoneOffset { get; set; }

        /// <summary>
        /// The total time the dictation was played during this performance.
        /// </summary>
        public TimeSpan DictationPlayDuration { get; set; }
    }
}
