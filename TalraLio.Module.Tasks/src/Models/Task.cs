/*
 * Extends the client API Task with a reference, related users, a form instance, performance and
 * attachments.
 */
using System;

namespace TalraLio.Module.Tasks.Models
{
    public class Task : Client.API.Model.Task
    {
        public string TaskReference { get; set; }

        public User RequestedByUser { get; set; }

        public User SubmittedByUser { get; set; }

        public User CreatedByUser { get; set; }

        public Guid? FormInstanceId { get; set; }

        public Performance Performance { get; set; }

        public string CompletedByName { get; set; }

        public bool HasTranscriptionIdx { get; set; }

        /// <summary>
        /// Starts as an empty array, so readers see no attachments rather than null unless it is
        /// set otherwise.
        /// </summary>
        public Attachment[] Attachments { get; set; } = new Attachment[0];
    }
}
