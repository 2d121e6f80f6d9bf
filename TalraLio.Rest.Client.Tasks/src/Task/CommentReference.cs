/*
 * Describes one comment on a task, with its type, optional audio position, text, timestamps and
 * author.
 */
using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    public class CommentReference
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Types: Text, Voice
        /// </summary>
        public TaskCommentType? Type { get; set; }

        /// <summary>
        /// Only for Voice comments 
        /// </summary>
        public TimeSpan? AudioPosition { get; set; }

        public string Message { get; set; }

        public DateTimeOffset? CreatedAt { get; set; }

        public DateTimeOffset? ModifiedAt { get; set; }

        /// <summary>
        /// User who created the comment, including department and office details.
        /// </summary>
        public UserReference CreatedBy { get; set; }
    }
}
