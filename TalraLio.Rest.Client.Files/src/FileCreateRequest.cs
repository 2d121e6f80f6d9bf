/*
 * Request body for creating a file: a tag, a single owner and an optional company id.
 */
using System;

namespace TalraLio.Rest.Client.Files.Models
{
    public class FileCreateRequest
    {
        public FileTag Tag { get; set; }

        public OwnerReference Owner { get; set; }

        public Guid? Company { get; set; }
    }
}
