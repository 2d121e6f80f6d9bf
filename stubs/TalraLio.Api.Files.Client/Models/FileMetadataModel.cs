// Stand-in for TalraLio.Api.Files.Client (the maker's files API client library, not served by any registry):
// the metadata sent with a file's content when it is created or updated.
using System;

namespace TalraLio.Api.Files.Client.Models
{
    public class FileMetadataModel
    {
        public Guid FileId { get; set; }
        public string FileName { get; set; }
        public string Extension { get; set; }
        /// <summary>The owner of the file (the task it belongs to).</summary>
        public Guid OwnerId { get; set; }
        public int FileType { get; set; }
        public short Version { get; set; }
    }
}
