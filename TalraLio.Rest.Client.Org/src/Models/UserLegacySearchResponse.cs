using System;

namespace TalraLio.Rest.Client.Org.Models
{
    /// <summary>One user found by a legacy search; TotalCount is the size of the whole result, for paging.</summary>
    public class UserLegacySearchResponse
    {
        public Guid Id { get; set; }
        public string UserName { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string JobTitle { get; set; }
        public string EmailAddress { get; set; }
        public UserRole[] Roles { get; set; }
        public UserType Type { get; set; }
        public bool Disabled { get; set; }
        public int TotalCount { get; set; }
    }
}
