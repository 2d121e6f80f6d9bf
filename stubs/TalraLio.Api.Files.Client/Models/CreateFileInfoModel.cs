// Stand-in for TalraLio.Api.Files.Client (the maker's files API client library, not served by any registry):
// the files API's answer to a create or update: the id and version it gave the file.
using System;

namespace TalraLio.Api.Files.Client.Models
{
    public class CreateFileInfoModel
    {
        public Guid Id { get; set; }
        public int Version { get; set; }
    }
}
