using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// Both lists are null unless set, so the caller must fill them before sending.
    /// </summary>
    public class TaskMergeRequest
    {
        /// <summary>
        /// The collection of task attachments to be merged.
        /// </summary>
        public IEnumerable<Guid> AttachmentIds { get; set; }

        /// <summary>
        /// The collection of target tasks for the merged content.
        /// </summary>
        public IEnumerable<Guid> TargetTaskIds { get; set; }
    }
}
