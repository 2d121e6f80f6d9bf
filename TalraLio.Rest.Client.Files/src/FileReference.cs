/*
 * Light file pointer by id, name and int version, listed in Owner and OwnerCreateRequest.
 */
using System;

namespace TalraLio.Rest.Client.Files.Models
{
    public class FileReference
    {
        public Guid Id { get; set; }
        public string FileName { get; set; }
        public int Version { get; set; }
    }
}
