using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// Represents a Text or Voice comment that can be associated to a Task.
    /// </summary>
    public class TaskCreateComment
    {
        /// <summary>
        /// For Text comments
        /// </summary>
        public TaskCommentType? Type { get; set; }

        /// <summary>
        /// Only for Voice comments
        /// </summary>
        public TimeSpan AudioPosition { get; set; }

        /// <summary>
        /// AudioPosition is not nullable, so a text comment still sends a zero position.
        /// </summary>
        public string Message { get; set; }
    }
}
