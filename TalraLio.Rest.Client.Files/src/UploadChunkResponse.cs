/*
 * Chunk reply holding file details plus a Range string, whose string fields start empty rather
 * than null.
 */
using System;

namespace TalraLio.Rest.Client.Files.Models
{
    public class UploadChunkResponse
    {
        public Guid Id { get; set; }

        public short Version { get; set; }

        public string Name { get; set; } = string.Empty;

        public long ContentLength { get; set; }

        public string Sha256 { get; set; } = string.Empty;

        /// <summary>
        /// These are DateTime here but DateTimeOffset in FileUploadResponse and
        /// FileMetadataResponse.
        /// </summary>
        public DateTime Created { get; set; }

        public DateTime Updated { get; set; }

        public ReferenceIdentifier UpdatedBy { get; set; }

        public FileTag Tag { get; set; }

        public OwnerReference Owner { get; set; }

        public string Range { get; set; } = string.Empty;
    }
}
