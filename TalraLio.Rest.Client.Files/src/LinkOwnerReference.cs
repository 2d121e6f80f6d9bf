/*
 * Value type of OwnerPatchRequest.Links, pairing a link's id and name with an owner's method and
 * access URL.
 */
using System;

namespace TalraLio.Rest.Client.Files.Models
{
    public sealed class LinkOwnerReference
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public HttpMethod HttpMethod { get; set; }
        public string AccessUrl { get; set; }
    }

}
