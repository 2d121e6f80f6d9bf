using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// A reference to json or text file that holds TranscriptionSegments 
    /// </summary>
    public class TranscriptionFileReference
    {
        /// <summary>
        /// Unique Identifier of the transcriptions blob.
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
    }
}
