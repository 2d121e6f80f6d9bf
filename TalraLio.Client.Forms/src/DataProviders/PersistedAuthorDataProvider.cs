/*
 * Remembers one author chosen by a secretary in a local user setting and turns the stored id back
 * into a user search option. Saving writes the author's id as text; loading parses it and looks
 * the user up through the user service. When the current user lacks the right to act on behalf of
 * all users, the author is returned only if one of the author's relationships points to the
 * current user. A missing or unparsable setting, an unknown user or a failed relationship check
 * yields null.
 */
namespace TalraLio.Client.Forms.DataProviders
{
    using System;
    using System.Linq;

    using TalraLio.Client.API;
    using TalraLio.Client.API.Model;
    using TalraLio.Client.API.Services.Interfaces;
    using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
    using TalraLio.Client.Forms.DataProviders.Interfaces;
    using TalraLio.NetCommon;
    using TalraLio.Services.Common.Model.Search;
    using TalraLio.Services.Common.Model.Search.Configuration;

    public class PersistedAuthorDataProvider : IPersistedAuthorDataProvider
    {
        private readonly IUserSettingsService _userSettingsService;
        private readonly IUserService _userService;
        private readonly IUserRightService _userRightService;

        public PersistedAuthorDataProvider(ISession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            this._userSettingsService = session.GetService<IUserSettingsService>();
            this._userService = session.GetService<IUserService>();
            this._userRightService = session.GetService<IUserRightService>();
        }

        public UserSearchFieldOption GetPersistedAuthorDetails()
        {
            // The setting key is shared with SaveAuthorForSecretary, so both must use the same
            // string.
            var persistedAuthorIdSetting = _userSettingsService.GetLocalSetting<string>("PersistedAuthorForSecretary");
            Guid persistedAuthorId;
            // TryParse rejects malformed text, so a corrupt setting gives null instead of
            // throwing.
            if (!string.IsNullOrEmpty(persistedAuthorIdSetting) && Guid.TryParse(persistedAuthorIdSetting, out persistedAuthorId))
            {
                var persistedAuthorUser = GetUser(persistedAuthorId);
                if (persistedAuthorUser != null)
                {
                    // Email takes the first of the user's addresses, or null when the list is
                    // empty.
                    return new UserSearchFieldOption
                    {
                        Id = persistedAuthorUser.UserGuid,
                        Department = persistedAuthorUser.DepartmentName,
                        FirstName = persistedAuthorUser.FirstName,
                        LastName = persistedAuthorUser.LastName,
                        OfficeId = persistedAuthorUser.OfficeId,
                        DisplayName = persistedAuthorUser.DisplayName,
                        Email = persistedAuthorUser.UserEmails.FirstOrDefault(),
                    };
                }
            }

            return null;
        }

        private User GetUser(Guid requiredById)
        {
            var searchPredicate = Search<UserSearch>.Where(x => x.Id == requiredById);
            Guid? assistantId = null;
            // Users holding the all-users right skip the assistant restriction, which leaves
            // assistantId null so any found user is accepted.
            if (!this._userRightService.UserHasRight(PelriRo.UserRights.CreateNowTaskOnBehalfOfAllUsers))
            {
                // The async current-user call is waited on synchronously; if it returns null, no
                // restriction is applied either.
                var user = this._userService.GetCurrentUserAsync(true).GetAwaiter().GetResult();
                if (user != null)
                {
                    searchPredicate = searchPredicate.And(x => x.AssistantId == user.UserGuid);
                    assistantId = user.UserGuid;
                }
            }

            var searchParams = new UserSearchParams(1, 1, searchPredicate) { Options = UserSearchFlags.IncludeDepartment | UserSearchFlags.IncludeOffice | UserSearchFlags.IncludeEmails };
            int totalCount;
            // The REST user service looks users up by id; the assistant condition is checked on the
            // author's relationships.
            var found = this._userService.GetUsers(new[] { requiredById }).SingleOrDefault();
            // Example: with assistantId set to the current user, an author whose Relationships are
            // null or hold no entry with that UserId yields null.
            return found != null && (assistantId == null || found.Relationships?.Any(r => r.UserId == assistantId.Value) == true) ? found : null;
        }

        public void SaveAuthorForSecretary(UserSearchFieldOption author)
        {
            // author must not be null; its Id is stored as text and read back by Guid.TryParse in
            // GetPersistedAuthorDetails.
            this._userSettingsService.SetLocalSetting("PersistedAuthorForSecretary", author.Id.ToString());
        }
    }
}
