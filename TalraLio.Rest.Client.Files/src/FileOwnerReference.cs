/*
 * Value type of OwnerPatchRequest.Files, pairing a file's id, name and short version with an
 * owner's HTTP method and access URL.
 */
using System;

namespace TalraLio.Rest.Client.Files.Models
{
    public sealed class FileOwnerReference
    {
        public Guid Id { get; set; }
        public string FileName { get; set; }
        public short Version { get; set; }
        public HttpMethod HttpMethod { get; set; }
        public string AccessUrl { get; set; }
    }

}
