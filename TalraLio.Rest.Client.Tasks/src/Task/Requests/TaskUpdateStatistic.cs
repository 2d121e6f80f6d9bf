using System;
using TalraLio.Rest.Client.Tasks.Models.Task.Enums;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// One timed period spent in a task state. Start and End are required, and PlaybackDuration is
    /// optional.
    /// </summary>
    public class TaskUpdateStatistic
    {
        /// <summary>
        /// Task state for which the statistics were collected.
        /// </summary>
        public TaskState State { get; set; }

        /// <summary>
        /// Starting timestamp in UTC format.
        /// </summary>
        public DateTimeOffset Start { get; set; }

        /// <summary>
        /// Ending timestamp in UTC format.
        /// </summary>
        public DateTimeOffset End { get; set; }

        /// <summary>
        /// Duration of voice playback.
        /// </summary>
        public TimeSpan? PlaybackDuration { get; set; }
    }
}
