using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// A reference to a web link associated with a Task.
    /// </summary>
    public class LinkReference
    {
        /// <summary>
        /// Identifier of the link to prevent duplication.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Display name of the link.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// URL the link points to.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Company Id in which link was created.
        /// </summary>
        public ReferenceIdentifier Owner { get; set; }

        /// <summary>
        /// Timestamp when link was created.
        /// </summary>
        public DateTimeOffset CreatedAt { get; set; }

        /// <summary>
        /// Timestamp associated to the blob's version. 
        /// </summary>
        public long Timestamp { get; set; }
    }
}
