/*
 * Fetches users: the current one, by id singly or in batches, paged, or by search condition, and
 * also authors filtered by task type. It reads and writes user config settings, builds a user's
 * working directory path and updates a user's relationships.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalraLio.Client.API.Model;
using TalraLio.Core;
using TalraLio.NetCommon;
using TalraLio.Rest.Client.Org.Queries;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IUserService : IClientService
    {
        /// <summary>
        /// useCache defaults to true, so a fresh fetch needs an explicit false.
        /// </summary>
        Task<User> GetCurrentUserAsync(bool useCache = true);
        Task<User> GetUserByIdAsync(Guid userId);

        Task<QueryResult<User>> GetUsersAsync(PagedUserQueryParameter pagedUserQueryParameter);
     
        /// <summary>
        /// totalCount comes back as an out value alongside the returned authors, as it does for the
        /// search overload of GetUsers.
        /// </summary>
        IEnumerable<User> GetAuthors(UserSearchCondition searchCondition, TaskType? taskType, out int totalCount);
        
        string GetWorkingDirectoryPath(string userName);

        UserConfigSettings GetUserConfigSettings();

        void SetUserConfigSettings(UserConfigSettings settings);

        System.Threading.Tasks.Task UpdateRelationshipsAsync(User user, IEnumerable<Guid> initialRelatedUserIds);
        /// <summary>
        /// Synchronous counterpart of GetUsersByIdAsync, returning an array.
        /// </summary>
        User[] GetUsers(IEnumerable<Guid> userIds);
        /// <summary>
        /// The users with the given ids, fetched off the calling thread (see GetUsers(IEnumerable&lt;Guid&gt;)).
        /// </summary>
        Task<User[]> GetUsersByIdAsync(IEnumerable<Guid> userIds);
        User[] GetUsers(UserSearchCondition userSearchCondition, UserSearchType userSearchType, out int totalCount);
    }
}
