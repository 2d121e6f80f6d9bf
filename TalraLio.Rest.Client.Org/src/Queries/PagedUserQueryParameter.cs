/*
 * Adds user filters to the paging parameters. Each property carries Refit query attributes for
 * direct binding, and GetQueryParameters builds the same set as a dictionary. It starts from the
 * base class's paging pairs and adds only filters that hold a value. The keys come from nameof, so
 * they match the AliasAs names only while the property names and aliases stay identical.
 * Whitespace-only strings and null or empty arrays are left out entirely.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Refit;

namespace TalraLio.Rest.Client.Org.Queries
{
    public class PagedUserQueryParameter : PagedQueryParameter
    {
        [Query]
        [AliasAs("UserId")]
        public Guid? UserId { get; set; } = null;

        [Query]
        [AliasAs("UserName")]
        public string? UserName { get; set; } = null;


        [Query]
        [AliasAs("EmailAddress")]
        public string? EmailAddress { get; set; } = null;

        [Query]
        [AliasAs("DisplayName")]
        public string? DisplayName { get; set; } = null;

        [Query]
        [AliasAs("AssistantId")]
        public Guid? AssistantId { get; set; } = null;

        [Query]
        [AliasAs("IncludeArchivedUsers")]
        public bool? IncludeArchivedUsers { get; set; } = null;

        /// <summary>
        /// With Csv format, Refit joins the array into one comma-separated value, matching the
        /// string.Join used in GetQueryParameters.
        /// </summary>
        [Query(CollectionFormat.Csv)]
        [AliasAs("Roles")]
        public string[]? Roles { get; set; } = null;

        [Query]
        [AliasAs("SearchTerm")]
        public string? SearchTerm { get; set; } = null;

        [Query(CollectionFormat.Csv)]
        [AliasAs("States")]
        public string[]? States { get; set; } = null;

        [Query(CollectionFormat.Csv)]
        [AliasAs("UserTypes")]
        public string[]? UserTypes { get; set; } = null;

        [Query]
        [AliasAs("IncludeCurrentUser")]
        public bool? IncludeCurrentUser { get; set; } = null;

        internal override Dictionary<string, string> GetQueryParameters()
        {
            // Dictionary.Add throws on a duplicate key, so every filter key must differ from the
            // base's $-prefixed keys and from each other.
            var parameters = base.GetQueryParameters();

            if (this.UserId.HasValue)
            {
                // The Guid is interpolated in its default hyphenated form.
                parameters.Add(nameof(this.UserId), $"{UserId.Value}");
            }
            if (!string.IsNullOrWhiteSpace(this.UserName))
            {
                parameters.Add(nameof(this.UserName), this.UserName);
            }
            if (!string.IsNullOrWhiteSpace(this.EmailAddress))
            {
                parameters.Add(nameof(this.EmailAddress), this.EmailAddress);
            }
            if (!string.IsNullOrWhiteSpace(this.DisplayName))
            {
                parameters.Add(nameof(this.DisplayName), this.DisplayName);
            }
            if (this.AssistantId.HasValue)
            {
                parameters.Add(nameof(this.AssistantId), $"{this.AssistantId.Value}");
            }
            if (this.IncludeArchivedUsers.HasValue)
            {
                // A bool interpolates as "True" or "False" with a capital letter, so
                // IncludeArchivedUsers = false becomes the pair IncludeArchivedUsers=False.
                parameters.Add(nameof(this.IncludeArchivedUsers), $"{this.IncludeArchivedUsers.Value}");
            }
            // An empty array is treated like null, so no Roles key is added with an empty value.
            if (this.Roles != null && this.Roles.Length > 0)
            {
                // For example, Roles {"Admin","User"} becomes the single value "Admin,User".
                parameters.Add(nameof(this.Roles), string.Join(",", this.Roles));
            }
            if (!string.IsNullOrWhiteSpace(this.SearchTerm))
            {
                parameters.Add(nameof(this.SearchTerm), this.SearchTerm);
            }
            // States and UserTypes follow the same rule as Roles: they are added only when
            // non-empty and then joined with commas.
            if (this.States != null && this.States.Length > 0)
            {
                parameters.Add(nameof(this.States), string.Join(",", this.States));
            }
            if (this.UserTypes != null && this.UserTypes.Length > 0)
            {
                parameters.Add(nameof(this.UserTypes), string.Join(",", this.UserTypes));
            }
            if (this.IncludeCurrentUser.HasValue)
            {
                // A false value is still sent, because only null leaves the key out.
                parameters.Add(nameof(this.IncludeCurrentUser), $"{this.IncludeCurrentUser.Value}");
            }

            return parameters;
        }
    }
}
