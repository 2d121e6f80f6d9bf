/*
 * Loads users from the org user service, keeps a local repository copy of them, and reads and
 * writes per-user settings in a config file. GetUserAsync can answer from the local repository and
 * otherwise fetches the user, stores it and maps it; GetAuthors searches and then upserts every
 * result locally. Both public GetUsers overloads build a UserLegacySearchQuery and hand it to the
 * private GetUsers, which blocks on the async service call. Relationship updates diff the initial
 * and current related user ids into a JSON Patch document and send it only when it holds
 * operations.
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
using UserRole = TalraLio.NetCommon.UserRole;

namespace TalraLio.Client.API.Services.Workers
{
    internal partial class UserWorker : WorkerBase<User, Model.User>, IUserWorker
    {
        private readonly ILogger _logger;
        private readonly IDictationPathHelper _dictationPathHelper;
        private readonly IUserSettingsPathHelper _userSettingsPathHelper;
        private readonly IConfigEditorProvider _configEditorProvider;
        private readonly IMapper _typeMapper;
        /// <summary>
        /// The service client is created by the factory on the first UserService access, not in the
        /// constructor, and the same instance is reused afterwards.
        /// </summary>
        private readonly Lazy<IUserServiceV1> _userServiceProvider;
        private IUserServiceV1 UserService => _userServiceProvider.Value;

        /// <summary>
        /// Maps bare language codes found in older settings files to full culture names, e.g. "de"
        /// becomes "de-DE"; the default comparer is case-sensitive, so "DE" is not matched.
        /// </summary>
        private readonly Dictionary<string, string> _backwardsCompatCultures = new Dictionary<string, string>
        {
            { "de", "de-DE" },
            { "es", "es-ES" },
            { "fr", "fr-FR" },
            { "nl", "nl-NL" }
        };

        /// <summary>
        /// Setting keys shared by GetUserConfigSettings and SetUserConfigSettings; a value written
        /// under one key is only read back if both methods use the same constant.
        /// </summary>
        private const string CultureAppSetting = "culture";
        private const string StsAddress = "STSAddress";
        private const string UseOpenIdConnect = "UseOpenIdConnect";
        private const string LastLoggedInUsername = "LastLoggedInUsername";
        private const string UseEmbeddedBrowser = "UseEmbeddedBrowser";

        public UserWorker(IUnitOfWorkProvider uowProvider, IConverterProvider converterProvider, ILogger logger, IDictationPathHelper dictationPathHelper, IUserSettingsPathHelper userSettingsPathHelper, IConfigEditorProvider configEditorProvider, IMapper mapper, IApiClientFactory<IUserServiceV1> userServiceFactory) : base(uowProvider, converterProvider)
        {
            _dictationPathHelper = dictationPathHelper;
            _userSettingsPathHelper = userSettingsPathHelper;
            _logger = logger;
            _configEditorProvider = configEditorProvider;
            // Only the mapper is null-checked; the other dependencies are stored as given.
            _typeMapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _userServiceProvider = new Lazy<IUserServiceV1>(() => userServiceFactory.Create());
        }

        /// <summary>
        /// Gets a user from the cache or API based on the useCache flag and from the userId
        /// </summary>
        /// <param name="userId">Id of user to retrieve</param>
        /// <param name="useCache">Boolean which determines whether or not to attempt checking cache first.</param>
        /// <returns>User object</returns>
        public async Task<Model.User> GetUserAsync(Guid userId, bool useCache)
        {
            // With useCache set, a local hit returns without any service call; a miss, or useCache
            // false, falls through to the remote fetch.
            if (useCache)
            {
                using (var uow = UowProvider.GetUnitOfWork(false, false))
                {
                    var userCache = uow.GetRepository<User>().GetById(userId);
                    if (userCache != null)
                    {
                        return _typeMapper.Map<User, Model.User>(userCache);
                    }
                }
            }

            try
            {
                using (var response = await this.UserService.GetUser(userId))
                {
                    response.VerifySuccess(this._logger, () => (ErrorCode.UserRetrievalFail, $"Failed to retrieve User {userId}"));

                    // The response is mapped twice: once to the entity stored locally and once to
                    // the model returned, so the result does not come from the stored entity.
                    var userCache = _typeMapper.Map<Rest.Client.Org.Models.UserResponse, User>(response.Content);
                    using (var uow = UowProvider.GetUnitOfWork(true, false))
                    {
                        uow.GetRepository<User>().AddOrUpdate(userCache);
                        uow.Save();
                    }

                    return _typeMapper.Map<Rest.Client.Org.Models.UserResponse, Model.User>(response.Content);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the local write after a successful fetch, is
                // turned into an ApiException carrying the userId.
                throw ex.ToApiException($"GetUserAsync failed with userId: {userId}", _logger);
            }
        }

        public async Task<QueryResult<Model.User>> GetUsersAsync(PagedUserQueryParameter PagedUserQueryParameter)
        {
            // The culture "en-GB" is passed on every call, whatever the caller's settings.
            using var response = await this.UserService.GetUsers(PagedUserQueryParameter, "en-GB");
            response.VerifySuccess(this._logger, () => (ErrorCode.UserRetrievalFail, $"Failed to retrieve Users"));

            // The total comes from the first X-Total-Count header value; a missing header or value
            // gives 0, while a non-numeric value makes int.Parse throw.
            var totalCount = response.Headers.TryGetValues("X-Total-Count", out var values)
                ? int.Parse(values.FirstOrDefault() ?? "0")
                : 0;
            var users = response.Content.Select(x => _typeMapper.Map<Rest.Client.Org.Models.UserResponse, Model.User>(x)).ToArray();
            return new QueryResult<Model.User>(users, totalCount);
        }

        public IEnumerable<Model.User> GetAuthors(UserSearchCondition searchCondition, TaskType? taskType, out int totalCount)
        {
            try
            {
                // Overwrites the caller's condition: the role filter is always Author, whatever
                // UserType was set before.
                searchCondition.UserType = (int)UserRole.Author;

                // Only TaskType.Transcription searches transcriptionists; any other value,
                // including null, searches authors.
                var userSearchType = taskType == TaskType.Transcription
                    ? UserSearchType.Transcriptionists
                    : UserSearchType.Authors;

                var users = this.GetUsers(searchCondition, userSearchType, out totalCount);

                // Every returned user is mapped to an entity and upserted, with one Save for the
                // whole batch; a failure here still throws even though the search succeeded.
                using (var uow = UowProvider.GetUnitOfWork(true, false))
                {
                    var rep = uow.GetRepository<User>();
                    foreach (var user in users)
                    {
                        rep.AddOrUpdate(_typeMapper.Map<Model.User, User>(user));
                    }

                    uow.Save();
                }

                return users;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException($"GetAuthors failed", _logger);
            }
        }

        public string GetWorkingDirectoryPath(string userName)
        {
            return _dictationPathHelper.GetWorkingDirectoryPath(userName);
        }

        public UserConfigSettings GetUserConfigSettings()
        {
            // Starts from default settings; if the file's XML is invalid, the object filled so far
            // is returned instead of an error.
            var userConfigSettings = new UserConfigSettings();
            var userSettingsFilePath = _userSettingsPathHelper.GetUserSettingsFilePath();

            try
            {
                var configEditor = _configEditorProvider.GetConfigEditor(userSettingsFilePath);

                var culture = configEditor.GetAppSetting(CultureAppSetting);
                // A missing culture setting stays null and skips the mapping; only an exception
                // whose inner exception is an XmlException is caught below.
                if (culture != null && _backwardsCompatCultures.ContainsKey(culture))
                {
                    culture = _backwardsCompatCultures[culture];
                    // Writing the full name back and saving migrates the file, so later reads find
                    // "de-DE" directly.
                    configEditor.SetAppSetting(CultureAppSetting, culture);
                    configEditor.Save();
                }
                userConfigSettings.Culture = culture;

                var stsAddress = configEditor.GetAppSetting(StsAddress);
                userConfigSettings.StsAddress = stsAddress;

                var useOpenIdConnect = configEditor.GetAppSetting(UseOpenIdConnect);
                // Only a value that bool.TryParse reads as true gives true; a missing or malformed
                // value gives false.
                userConfigSettings.UseOpenIdConnect =
                    bool.TryParse(useOpenIdConnect, out var useOpenIdConnectValue) && useOpenIdConnectValue;

                userConfigSettings.LastLoggedInUsername = configEditor.GetAppSetting(LastLoggedInUsername);
                userConfigSettings.UseEmbeddedBrowser = configEditor.GetAppSetting(UseEmbeddedBrowser, false);
            }
            catch (System.Exception ex) when (ex.InnerException is System.Xml.XmlException)
            {
                _logger.Error(ex.InnerException, $"Invalid user config ({userSettingsFilePath}), settings cannot be loaded!");
            }

            return userConfigSettings;
        }

        public void SetUserConfigSettings(UserConfigSettings settings)
        {
            var userSettingsFilePath = _userSettingsPathHelper.GetUserSettingsFilePath();

            try
            {
                var configEditor = _configEditorProvider.GetConfigEditor(userSettingsFilePath);

                // Every key is written, including null values; the booleans are stored with
                // bool.ToString ("True"/"False"), which the reader's bool.TryParse accepts.
                configEditor.SetAppSetting(CultureAppSetting, settings.Culture);
                configEditor.SetAppSetting(StsAddress, settings.StsAddress);
                configEditor.SetAppSetting(UseOpenIdConnect, settings.UseOpenIdConnect.ToString());
                configEditor.SetAppSetting(LastLoggedInUsername, settings.LastLoggedInUsername);
                configEditor.SetAppSetting(UseEmbeddedBrowser, settings.UseEmbeddedBrowser.ToString());

                configEditor.Save();
            }
            catch (System.Exception ex) when (ex.InnerException is System.Xml.XmlException)
            {
                // The error is logged and swallowed, so the caller is not told the settings were
                // not saved.
                _logger.Error(ex.InnerException, $"Invalid user config ({userSettingsFilePath}), settings cannot be saved! ");
            }
        }

        /// <summary>
        /// user.Relationships must be non-null, since the patch builder enumerates it.
        /// </summary>
        public async Task UpdateRelationshipsAsync(Model.User user, IEnumerable<Guid> initialRelatedUserIds)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }
            if (initialRelatedUserIds == null)
            {
                throw new ArgumentNullException(nameof(initialRelatedUserIds));
            }

            var patchDocument = GetRelationshipsPatchDocument(user, initialRelatedUserIds);

            // An unchanged relationship set sends nothing to the service.
            if (patchDocument.Operations.Count == 0)
            {
                return;
            }

            using var response = await this.UserService.UpdateUser(user.UserGuid, patchDocument);
            response.VerifySuccess(this._logger, () => (ErrorCode.UserRelationshipUpdateFailed, $"Update user relationships failed for {user.UserGuid}"));
        }

        /// <summary>
        /// Returns users for the specified userIds
        /// </summary>
        /// <param name="userIds">user guids</param>
        /// <returns>Collection of users</returns>
        public Model.User[] GetUsers(IEnumerable<Guid> userIds)
        {
            // Searches by explicit ids with the User search type; the total count is discarded.
            var query = new UserLegacySearchQuery(userIds.ToArray())
            {
                UserSearchType = Rest.Client.Org.Models.UserSearchType.User
            };

            return GetUsers(query, out var _);
        }

        /// <summary>
        /// Returns users based on UserSearchCondition. 
        /// </summary>
        /// <param name="userSearchCondition">The search condition that is used to search for the user.</param>
        /// <param name="userSearchType">Type of user search to perform.</param>
        /// <param name="totalCount">Total count of results returned</param>
        /// <returns>Users</returns>
        public Model.User[] GetUsers(UserSearchCondition userSearchCondition, UserSearchType userSearchType, out int totalCount)
        {
            if (userSearchCondition == null)
            {
                throw new ArgumentNullException(nameof(userSearchCondition));
            }

            // Paging comes from the condition; UserType is cast to UserRole before conversion, and
            // null id lists stay null on the query.
            var query = new UserLegacySearchQuery(userSearchType.ToRestApiModel(), userSearchCondition.PageSize, userSearchCondition.PageNumber)
            {
                IncludedUserIds = userSearchCondition.IncludedUserIds?.ToArray(),
                ExcludedUserIds = userSearchCondition.ExcludedUserIds?.ToArray(),
                ExcludeDisabledUsers = userSearchCondition.ExcludeDisabledUsers,
                SearchTerm = userSearchCondition.SearchTerm,
                UserRoles = ((UserRole)userSearchCondition.UserType).ToRestApiModel()
            };

            return GetUsers(query, out totalCount);
        }

        /// <summary>
        /// Runs the org service's legacy user search; the total is the count the service reports
        /// with the results (0 when none came back).
        /// </summary>
        private Model.User[] GetUsers(UserLegacySearchQuery query, out int totalCount)
        {
            // Blocks on the async call; ConfigureAwait(false) lets its continuation run without
            // the caller's synchronization context.
            using var response = this.UserService.GetUsersLegacy(query).ConfigureAwait(false).GetAwaiter().GetResult();
            response.VerifySuccess(this._logger, () => (ErrorCode.UserRetrievalFail, "Failed to search users"));

            // Null content counts as no results; the total is the first row's TotalCount, e.g. a
            // page of 3 rows reporting 42 gives totalCount 42 and 3 users.
            var results = response.Content ?? new UserLegacySearchResponse[0];
            totalCount = results.Length > 0 ? results[0].TotalCount : 0;

            // Emails become a one-item list or an empty list, and null roles are converted as an
            // empty role array.
            return results.Select(x => new Model.User
            {
                UserGuid = x.Id,
                DisplayName = x.DisplayName,
                FirstName = x.FirstName,
                LastName = x.LastName,
                JobTitle = x.JobTitle,
                UserEmails = string.IsNullOrEmpty(x.EmailAddress) ? new List<string>() : new List<string> { x.EmailAddress },
                Type = (int)(x.Roles ?? new Rest.Client.Org.Models.UserRole[0]).ToLocalModel()
            }).ToArray();
        }

        /// <summary>
        /// Set differences of ids: initial {A, B} and current {B, C} remove A and add C; duplicates
        /// count once.
        /// </summary>
        private static JsonPatchDocument<UserUpdateRequest> GetRelationshipsPatchDocument(Model.User user, IEnumerable<Guid> initialRelatedUserIds)
        {
            var currentRelatedUserIds = user.Relationships.Select(x => x.UserId);
            var removedRelatedUserIds = initialRelatedUserIds.Except(currentRelatedUserIds);
            var addedRelatedUserIds = currentRelatedUserIds.Except(initialRelatedUserIds);

            var jsonPatch = new JsonPatchDocument<UserUpdateRequest>();
            foreach (var userId in removedRelatedUserIds)
            {
                // Paths are keyed by the related user's id inside UserRelationships, so each
                // removal or addition touches one entry.
                jsonPatch.Remove(
                    x => x.UserRelationships[userId]
                );
            }

            foreach (var userId in addedRelatedUserIds)
            {
                jsonPatch.Add(
                    x => x.UserRelationships[userId],
                    new UserRelationship
                    {
                        Id = userId
                    }
                );
            }

            return jsonPatch;
        }
    }
}
