using System;

namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// A reference to a supported voice file with metadata.
    /// </summary>
    public class VoiceFileReference
    {
        /// <summary>
        /// Identifier of the file to prevent duplication.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Relative path of the file.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Version of the file.
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// Voice file length.
        /// </summary>
        public TimeSpan? Length { get; set; }

        /// <summary>
        /// Voice file position.
        /// </summary>
        public TimeSpan? Position { get; set; }

        /// <summary>
        /// Company Id in which file was created.
        /// </summary>
        public ReferenceIdentifier Owner { get; set; }

        /// <summary>
        /// Timestamp when file was created.
        /// </summary>
        public DateTimeOffset CreatedAt { get; set; }
    }
}
