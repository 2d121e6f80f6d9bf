/*
 * Update body for a file's upload state, keyed by Id; Version is a short here, while the response
 * models use int.
 */
using System;

namespace TalraLio.Rest.Client.Files.Models
{
    public class FileMetadataUpdateRequest
    {
        public Guid Id { get; set; }

        public short Version { get; set; }

        public UploadState UploadState { get; set; }
    }
}
