/*
 * Declares user lookups and updates on top of IWorkerBase, which pairs the data-layer User (by the
 * alias above) with the client Model.User. Some lookups are async; others are synchronous and
 * return a count through out.
 */
using AutoMapper;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Mapping;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Client.Common.Configuration;
using TalraLio.Core;
using TalraLio.NetCommon;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Org;
using TalraLio.Rest.Client.Org.Models;
using TalraLio.Rest.Client.Org.Queries;
using Microsoft.AspNetCore.JsonPatch;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using User = TalraLio.Client.API.Data.Model.User;
using UserSearchType = TalraLio.NetCommon.UserSearchType;
using UserRelationship = TalraLio.Rest.Client.Org.Models.UserRelationship;
using Task = System.Threading.Tasks.Task;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="UserWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    internal interface IUserWorker : IWorkerBase<User, Model.User>
    {
        /// <summary>
        /// useCache lets the caller choose, on each call, whether a cached user may be returned.
        /// </summary>
        Task<Model.User> GetUserAsync(Guid userId, bool useCache);
        Task<QueryResult<Model.User>> GetUsersAsync(PagedUserQueryParameter PagedUserQueryParameter);
        /// <summary>
        /// totalCount comes back through out alongside the users.
        /// </summary>
        IEnumerable<Model.User> GetAuthors(UserSearchCondition searchCondition, TaskType? taskType, out int totalCount);
        string GetWorkingDirectoryPath(string userName);
        UserConfigSettings GetUserConfigSettings();
        void SetUserConfigSettings(UserConfigSettings settings);
        /// <summary>
        /// Takes the user and the related user ids it started with as separate arguments.
        /// </summary>
        Task UpdateRelationshipsAsync(Model.User user, IEnumerable<Guid> initialRelatedUserIds);
        Model.User[] GetUsers(IEnumerable<Guid> userIds);
        /// <summary>
        /// By the alias above, UserSearchType is the NetCommon type. As in GetAuthors, the overall
        /// count comes back through out.
        /// </summary>
        Model.User[] GetUsers(UserSearchCondition userSearchCondition, UserSearchType userSearchType, out int totalCount);
    }
}
