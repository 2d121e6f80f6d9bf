using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// A reference to a file associated with a Task. Constains metadata about the file.
    /// </summary>
    public class FileReference
    {
        /// <summary>
        /// Identifier of the file to prevent duplication.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Display name of the file.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Relative path of the file.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Version of the file.
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// Company Id in which file was created.
        /// </summary>
        public ReferenceIdentifier Owner { get; set; }

        /// <summary>
        /// Timestamp when file was created.
        /// </summary>
        public DateTimeOffset CreatedAt { get; set; }

        /// <summary>
        /// Timestamp associated to the blob's version.
        /// </summary>
        public long Timestamp { get; set; }

        /// <summary>
        /// Collection of External references
        /// </summary>

        public IEnumerable<ExternalReference> ExternalReferences { get; set; } = Array.Empty<ExternalReference>();

        /// <summary>
        /// Collection of file Attributes
        /// </summary>
        public IEnumerable<Attribute> Attributes { get; set; } = Array.Empty<Attribute>();
    }
}
