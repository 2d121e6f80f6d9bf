/*
 * Minimal link pointer by id and name, used in Owner and OwnerCreateRequest lists.
 */
using System;

namespace TalraLio.Rest.Client.Files.Models
{
    public class LinkReference
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
