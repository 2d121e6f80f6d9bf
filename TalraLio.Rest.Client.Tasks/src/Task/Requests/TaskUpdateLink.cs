using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task.Requests
{
    /// <summary>
    /// Renames an existing link. Only the display name can be changed here.
    /// </summary>
    public class TaskUpdateLink
    {
        /// <summary>
        /// Id of the link that needs to be updated.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Display name of the Task Link
        /// </summary>
        public string Name { get; set; }
    }
}
