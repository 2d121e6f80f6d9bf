/*
 * References a relationship entry only by its Guid identifier.
 */
using System;

namespace TalraLio.Rest.Client.Org.Models
{
    public class UserRelationship
    {
        public Guid Id { get; set; }
    }
}
