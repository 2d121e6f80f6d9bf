using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// Identifies an existing comment by Id. A zero AudioPosition is sent for text comments.
    /// </summary>
    public class TaskUpdateComment
    {
        /// <summary>
        /// Id of an existing Task Comment
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// For text comments.
        /// </summary>
        public TaskCommentType? Type { get; set; }

        /// <summary>
        /// For voice comments.
        /// </summary>
        public TimeSpan AudioPosition { get; set; }

        /// <summary>
        /// Content of the Task Comment.
        /// </summary>
        public string Message { get; set; }
    }
}
