/*
 * Request body for creating file metadata, where the caller supplies the Guid Id along with name,
 * tag, upload state, one owner and an optional company.
 */
using System;

namespace TalraLio.Rest.Client.Files.Models
{
    public class FileMetadataCreateRequest
    {
        public string Name { get; set; }

        public FileTag Tag { get; set; }

        public UploadState UploadState { get; set; }

        public OwnerReference Owner { get; set; }

        public Guid? Company { get; set; }

        public Guid Id { get; set; }
    }
}
