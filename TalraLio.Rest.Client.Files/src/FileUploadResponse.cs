/*
 * Result of an upload: id, int version, name, content length, SHA-256 string, timestamps, last
 * updater, tag and a single owner.
 */
using System;

namespace TalraLio.Rest.Client.Files.Models
{
    public class FileUploadResponse
    {
        public Guid Id { get; set; }

        public int Version { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// A long, so lengths beyond the int range fit here, unlike the int MaxSize in
        /// FileConfiguration.
        /// </summary>
        public long ContentLength { get; set; }

        public string Sha256 { get; set; }

        public DateTimeOffset Created { get; set; }

        public DateTimeOffset Updated { get; set; }

        public ReferenceIdentifier UpdatedBy { get; set; }

        public FileTag Tag { get; set; }

        public OwnerReference Owner { get; set; }
    }
}
