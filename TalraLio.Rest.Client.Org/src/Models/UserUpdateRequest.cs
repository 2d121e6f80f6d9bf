/*
 * Request body for changing a user: every scalar field is nullable and defaults to null, so a
 * field left unset can be told apart from one given a value.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Rest.Client.Org.Models
{
    public class UserUpdateRequest
    {
        public string? UserName { get; set; } = null;
        public string? DisplayName { get; set; } = null;
        public string? FirstName { get; set; } = null;
        public string? LastName { get; set; } = null;
        public string? JobTitle { get; set; } = null;
        public string? Locale { get; set; } = null;
        public bool? Active { get; set; } = null;
        public Guid? ExternalId { get; set; } = null;
        /// <summary>
        /// Only Emails starts as an empty list. UserRelationships and Roles stay null unless
        /// assigned.
        /// </summary>
        public ICollection<UserEmailReference> Emails { get; set; } = new List<UserEmailReference>();
        /// <summary>
        /// Relationships are keyed by Guid, so each key can appear only once.
        /// </summary>
        public IDictionary<Guid, UserRelationship>? UserRelationships { get; set; } = null;
        public IList<UserRole>? Roles { get; set; } = null;
    }
}
