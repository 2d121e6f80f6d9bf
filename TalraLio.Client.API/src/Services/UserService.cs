/*
 * Serves user lookups, user searches, relationship updates and per-user configuration by
 * delegating to a user worker, with the session state deciding what is allowed. Outside the
 * Connected and Active states, GetCurrentUserAsync and GetUserAsync always read from cache, while
 * GetUserByIdAsync refuses to run unless the session is Active. Failure handling differs by
 * method: the current user falls back to a minimal User built from session data, GetUserAsync
 * converts unexpected errors to ApiException, and the config-settings calls log errors and swallow
 * them.
 */
using System;
using TalraLio.Client.API.Logging;
using System.Linq.Expressions;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Comms.Session.States;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Services.Workers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using WorkerUser = TalraLio.Client.API.Data.Model.User;
using System.Threading.Tasks;
using System.Collections.Generic;
using TalraLio.NetCommon;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Model;
using TalraLio.Rest.Client.Org.Queries;
using Task = System.Threading.Tasks.Task;
using States = TalraLio.Client.API.Comms.Session.States;

namespace TalraLio.Client.API.Services
{
    internal class UserService : BaseService<WorkerUser, User>, IUserService
    {
        private readonly IUserWorker _worker;
        /// <summary>
        /// Not null-checked in the constructor, which is why the session-dependent methods test it
        /// for null before use.
        /// </summary>
        private readonly ISessionInfo _sessionInfo;
        private readonly ILogger _logger;

        /// <summary>
        /// UserService constructor.
        /// </summary>
        /// <param name="worker">IUserWorker.</param>
        /// <param name="sessionInfo">ISessionInfo.</param>
        /// <param name="taskFactory">TaskFactory.</param>
        public UserService(IUserWorker worker, 
            ISessionInfo sessionInfo, 
            System.Threading.Tasks.TaskFactory taskFactory, 
            ILogger logger)
          : base(worker,  taskFactory)
        {
            _worker = worker;
            _sessionInfo = sessionInfo;
            _logger = logger;
        }

        /// <summary>
        /// Gets current user asynchronously.
        /// </summary>
        /// <returns>User.</returns>
        public async Task<User> GetCurrentUserAsync(bool useCache = true)
        {
            if (_sessionInfo == null || _sessionInfo.UserInfo == null)
            {
                // Without a session user there is no id to look up, so the call fails before
                // reaching the worker.
                throw new ApiException(ErrorCode.ApiCallFailed);
            }

            if (_sessionInfo.State != States.State.Connected && _sessionInfo.State != States.State.Active)
            {
                // When the session is neither Connected nor Active, the caller's choice is
                // overridden. For example, a call with useCache false in a disconnected state
                // still reads from cache.
                useCache = true;
            }

            try
            {
                return await _worker.GetUserAsync(_sessionInfo.UserInfo.UserId, useCache);
            }
            catch (ApiException)
            {
                // Only an ApiException triggers this fallback, a User holding just the session's
                // user id and its user name as display name. Callers therefore still get a current
                // user when the lookup fails, while other exceptions propagate.
                return new User()
                {
                    UserGuid = _sessionInfo.UserInfo.UserId,
                    DisplayName = _sessionInfo.UserInfo.UserName
                };
            }
        }

        public async Task<User> GetUserByIdAsync(Guid userId)
        {
            // Requires the Active state, since Connected alone is not enough, and then always
            // bypasses the cache.
            VerifyServerStatus();
            return await _worker.GetUserAsync(userId, false);
        }
        

        /// <inheritdoc/>
        public async Task<QueryResult<User>> GetUsersAsync(PagedUserQueryParameter pagedUserQueryParameter)
        {
            if (pagedUserQueryParameter == null)
            {
                throw new ArgumentNullException(nameof(pagedUserQueryParameter));
            }
            // Passes the paged query straight to the worker after the null check, with no session
            // state check.
            return await _worker.GetUsersAsync(pagedUserQueryParameter);
        }

        /// <summary>
        /// Gets users.
        /// </summary>
        /// <param name="searchCondition">UserSearchCondition.</param>
        /// <param name="taskType">TaskType.</param>
        /// <param name="totalCount">Total count of matching users.</param>
        /// <returns>IEnumerable of User.</returns>
        public IEnumerable<User> GetAuthors(UserSearchCondition searchCondition, TaskType? taskType, out int totalCount)
        {
            // Forwarded without checks; totalCount is whatever the worker assigns.
            return _worker.GetAuthors(searchCondition, taskType, out totalCount);
        }

        /// <summary>
        /// Gets working directory path.
        /// </summary>
        /// <param name="userName">User name.</param>
        /// <returns>Path.</returns>
        public string GetWorkingDirectoryPath(string userName)
        {
            return _worker.GetWorkingDirectoryPath(userName);
        }

        /// <summary>
        /// Gets user config settings.
        /// </summary>
        /// <returns>User config settings.</returns>
        public UserConfigSettings GetUserConfigSettings()
        {
            try
            {
                return _worker.GetUserConfigSettings();
            }
            catch (Exception ex)
            {
                // Any failure is logged and replaced by a freshly constructed settings object, so
                // callers cannot tell a failed read from default settings.
                _logger.Error(ex, "Failed to get user configuration settings");
                return new UserConfigSettings();
            }
        }

        /// <summary>
        /// Sets user config settings.
        /// </summary>
        /// <param name="settings">UserConfigSettings.</param>
        public void SetUserConfigSettings(UserConfigSettings settings)
        {
            try
            {
                _worker.SetUserConfigSettings(settings);
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so a failed save is invisible to the
                // caller.
                _logger.Error(ex, "Failed to set user configuration settings");
            }
        }

        /// <summary>
        /// Updates users relationships.
        /// </summary>
        /// <param name="user">User.</param>
        /// <param name="initialRelatedUserIds">Initial related user ids.</param>
        /// <returns>Task.</returns>
        public async Task UpdateRelationshipsAsync(User user, IEnumerable<Guid> initialRelatedUserIds)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            if (initialRelatedUserIds == null)
            {
                throw new ArgumentNullException(nameof(initialRelatedUserIds));
            }

            // Both arguments are validated before anything is sent to the worker.
            await _worker.UpdateRelationshipsAsync(user, initialRelatedUserIds);
        }

        /// <summary>
        /// Gets users.
        /// </summary>
        /// <param name="userSearchCondition">UserSearchCondition.</param>
        /// <param name="userSearchType">UserSearchType.</param>
        /// <param name="totalCount">Total count of matching users.</param>
        /// <returns>User.</returns>
        public User[] GetUsers(UserSearchCondition userSearchCondition, UserSearchType userSearchType, out int totalCount)
        {
            if (userSearchCondition == null)
            {
                throw new ArgumentNullException(nameof(userSearchCondition));
            }

            // totalCount is set by the worker; this layer only guards against a null condition.
            return _worker.GetUsers(userSearchCondition, userSearchType, out totalCount);
        }

        /// <summary>
        /// Gets users using the supplied Id collection.
        /// </summary>
        /// <param name="userIds">Collection of user Ids to search on.</param>
        /// <returns>Array of User.</returns>
        public User[] GetUsers(IEnumerable<Guid> userIds)
        {
            if (userIds == null)
            {
                throw new ArgumentNullException(nameof(userIds));
            }

            return _worker.GetUsers(userIds);
        }

        /// <summary>
        /// Gets users using the supplied Id collection, as <see cref="GetUsers(IEnumerable{Guid})"/> does, off the calling thread.
        /// </summary>
        public Task<User[]> GetUsersByIdAsync(IEnumerable<Guid> userIds)
        {
            // GetUsers runs inside Task.Run, so a null userIds surfaces as a faulted task when
            // awaited rather than as an exception from this call.
            return Task.Run(() => GetUsers(userIds));
        }

        /// <summary>
        /// Gets user asynchronously.
        /// </summary>
        /// <param name="userId">User id.</param>
        /// <param name="useCache">Use cache.</param>
        /// <returns>User.</returns>
        public async Task<User> GetUserAsync(Guid userId, bool useCache = true)
        {
            if (_sessionInfo == null || _sessionInfo.UserInfo == null)
            {
                throw new ApiException(ErrorCode.ApiCallFailed);
            }

            if (_sessionInfo.State != States.State.Connected && _sessionInfo.State != States.State.Active)
            {
                useCache = true;
            }

            try
            {
                return await _worker.GetUserAsync(userId, useCache);
            }
            catch (ApiException)
            {
                // An ApiException passes through unchanged, and anything else is converted with
                // the requested userId in the message. This differs from GetCurrentUserAsync,
                // which returns a fallback user instead.
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException($"GetUserAsync failed with userId: {userId}", _logger);
            }
        }

        private void VerifyServerStatus()
        {
            // Only the Active state counts as connected, and a missing session also fails the
            // check.
            var isServerConnected = _sessionInfo != null && _sessionInfo.State == States.State.Active;
            if (!isServerConnected)
            {
                throw new ApiException(ErrorCode.NotConnectedToServer);
            }
        }
    }
}
