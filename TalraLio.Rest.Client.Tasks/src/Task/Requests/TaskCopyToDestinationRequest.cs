using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// The folder that the task copy is placed in.
    /// </summary>
    public class TaskCopyToDestinationRequest
    {
        /// <summary>
        /// Identifier of the target copy to folder.
        /// </summary>
        public Guid FolderId { get; set; }
    }
}
