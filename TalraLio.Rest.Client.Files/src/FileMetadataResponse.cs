/*
 * Metadata returned for a stored file: identity, name, path, timestamps, upload state, int
 * version, last updater, tag, owners and an optional company id.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Files.Models
{
    public class FileMetadataResponse
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Path { get; set; }

        public DateTimeOffset Created { get; set; }

        public DateTimeOffset Updated { get; set; }

        public UploadState UploadState { get; set; }

        public int Version { get; set; }

        public ReferenceIdentifier UpdatedBy { get; set; }

        public FileTag Tag { get; set; }

        /// <summary>
        /// Unlike the create and upload models, which each carry a single Owner, this holds a
        /// collection, so one file can report several owners.
        /// </summary>
        public ICollection<OwnerReference> Owners { get; set; }

        public Guid? CompanyId { get; set; }
    }
}
