/*
 * Owner-side models: an owner addressed by HTTP method and access URL with the files and links
 * attached to it, plus a patch form keyed by entity id.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Files.Models
{
    public class Owner
    {
        public HttpMethod HttpMethod { get; set; }
        public string AccessUrl { get; set; }
        public ICollection<FileReference> Files { get; set; }
        public ICollection<LinkReference> Links { get; set; }
    }


    public class OwnerCreateRequest
    {
        public HttpMethod HttpMethod { get; set; }
        public string AccessUrl { get; set; }
        public ICollection<FileReference> Files { get; set; }
        public ICollection<LinkReference> Links { get; set; }
    }

    public sealed class OwnerPatchRequest
    {
        /// <summary>
        /// Starts as an empty dictionary so entries can be added at once, and Guid keys allow each
        /// file or link id once per patch; a setter can still assign null.
        /// </summary>
        public Dictionary<Guid, FileOwnerReference> Files { get; set; } = new Dictionary<Guid, FileOwnerReference>();
        public Dictionary<Guid, LinkOwnerReference> Links { get; set; } = new Dictionary<Guid, LinkOwnerReference>();
    }
}
