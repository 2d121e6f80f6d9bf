/*
 * Describes a user search in one of two shapes: an explicit list of user IDs, or a paged search of
 * a given UserSearchType. Further filters are set through the properties after construction.
 */
using TalraLio.Rest.Client.Org.Models;
using System;

namespace TalraLio.Rest.Client.Org.Queries
{
	public class UserLegacySearchQuery
	{
		/// <summary>
		/// Sets IncludedUsersOnly and stores the given IDs. PageSize and PageNumber stay 0, and
		/// UserSearchType keeps its default value.
		/// </summary>
		public UserLegacySearchQuery(Guid[] userIds)
		{
			this.IncludedUsersOnly = true;
			this.IncludedUserIds = userIds;
		}

		/// <summary>
		/// Leaves IncludedUsersOnly false and IncludedUserIds null. Roles, exclusions, the
		/// disabled-user switch and SearchTerm must be assigned afterwards if needed.
		/// </summary>
		public UserLegacySearchQuery(UserSearchType userSearchType, int pageSize, int pageNumber)
		{
			this.UserSearchType = userSearchType;
			this.PageSize = pageSize;
			this.PageNumber = pageNumber;
		}

		public UserSearchType UserSearchType { get; set; }
		public UserRole[]? UserRoles { get; set; } = null;
		public bool IncludedUsersOnly { get; set; } = false;
		public Guid[]? IncludedUserIds { get; set; } = null;
		public Guid[]? ExcludedUserIds { get; set; } = null;
		public bool ExcludeDisabledUsers { get; set; } = false;
		public string? SearchTerm { get; set; } = null;
		public int PageSize { get; set; }
		public int PageNumber { get; set; }
	}
}
