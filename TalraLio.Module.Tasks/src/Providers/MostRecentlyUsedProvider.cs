/*
 * Supplies most-recently-used values for the profiling form's parent and child free-text controls,
 * and the user last chosen as requested-by. All services come from the session at construction.
 * GetProfilingForm returns one entry for each usable control. The child entry is either a
 * de-duplicated value list or, when FilterChildMRUValuesBasedOnParent equals "1", only a ParentId,
 * so values can later be fetched per parent value through GetValuesBySourceId. GetRequestedByAsync
 * returns a persisted author only when retaining is on and the current user may act for that
 * author.
 */
namespace TalraLio.Module.Tasks.Providers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Client.API;
    using Client.API.Model;
    using Client.API.Services.Interfaces;
    using Helpers;
    using NetCommon;

    internal sealed class MostRecentlyUsedProvider : IMostRecentlyUsedProvider
    {
        /// <summary>
        /// Settings are compared as strings, so only exactly "1" turns filtering on; "true" or "01"
        /// do not.
        /// </summary>
        private const string SettingEnabled = "1";
        public const string FilterChildMRUValuesBasedOnParentSettingName = "FilterChildMRUValuesBasedOnParent";
        private readonly IFormService _formService;
        private readonly IDataValueService _dataValueService;
        private readonly IUserSettingsService _userSettingsService;
        private readonly IUserService _userService;
        private readonly ILoggerService _loggerService;
        private readonly IUserRightService _userRightService;

        /// <summary>
        /// Services are resolved once here. A null session throws at once.
        /// </summary>
        public MostRecentlyUsedProvider(ISession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            this._formService = session.GetService<IFormService>();
            this._dataValueService = session.GetService<IDataValueService>();
            this._userSettingsService = session.GetService<IUserSettingsService>();
            this._userService = session.GetService<IUserService>();
            this._loggerService = session.GetService<ILoggerService>();
            this._userRightService = session.GetService<IUserRightService>();
        }

        /// <summary>
        /// Reads the profiling form definition and builds the parent and child entries. Either
        /// entry may be null when its control is missing or has no source, and null entries are
        /// dropped, so the list holds zero, one or two entries.
        /// </summary>
        public List<Models.MostRecentlyUsedControl> GetProfilingForm()
        {
            var profilingFormDefinition = this._formService.GetFormDefinitionById(Forms.Profiling.Id);

            var mruControls = new List<Models.MostRecentlyUsedControl>()
            {
                this.GetMostRecentlyUsedForParent(profilingFormDefinition),
                this.GetMostRecentlyUsedForChild(profilingFormDefinition)
            };

            return mruControls.Where(x => x != null).ToList();
        }

        /// <summary>
        /// With no parentValue, every value of the source is returned. Otherwise only values whose
        /// ParentId equals parentValue exactly are kept. For example, parentValue "A" keeps values
        /// with ParentId "A" and drops those with any other or a null ParentId. Null and empty
        /// parentValue are treated alike.
        /// </summary>
        public List<DataValue> GetValuesBySourceId(Guid sourceId, string parentValue = null)
        {
            var dataValues = this._dataValueService.GetValues(sourceId);
            if (string.IsNullOrEmpty(parentValue))
            {
                return dataValues.ToList();
            }

            return dataValues.Where(x => x.ParentId == parentValue).ToList();
        }

        /// <summary>
        /// Returns null unless RetainPersistedAuthor is on, the persisted setting holds a parseable
        /// GUID, and TryGetApiUser accepts that user. A GUID that fails the lookup or the rights
        /// check is logged as a warning. A missing or unparseable setting returns null without
        /// logging.
        /// </summary>
        public async Task<User> GetRequestedByAsync()
        {
            if (this._userSettingsService.GetLocalSetting<bool>("RetainPersistedAuthor"))
            {
                var persistedAuthorSetting = this._userSettingsService.GetLocalSetting<string>("PersistedAuthorForSecretary");
                if (!string.IsNullOrEmpty(persistedAuthorSetting) && Guid.TryParse(persistedAuthorSetting, out var requestedBy))
                {
                    var sender = await this.TryGetApiUser(requestedBy);
                    if (sender != null)
                    {
                        return sender;
                    }

                    this._loggerService.Warn($"Could not find most recently used user with id {requestedBy}");
                }
            }

            return null;
        }

        /// <summary>
        /// Fetches the user and returns it directly when the current user holds the right to create
        /// Now tasks on behalf of all users; in that case a failed lookup passes through as null.
        /// Without that right, the user is returned only if one of its relationships points at the
        /// current user's GUID.
        /// </summary>
        private async Task<User> TryGetApiUser(Guid requiredById)
        {
            var user = await this._userService.GetUserByIdAsync(requiredById);

            if (this._userRightService.UserHasRight(PelriRo.UserRights.CreateNowTaskOnBehalfOfAllUsers))
            {
                return user;
            }

            var currentUser = await this._userService.GetCurrentUserAsync(true);
            // A user that GetUserByIdAsync does not find yields null here.
            return user != null && user.Relationships.Any(x => x.UserId == currentUser.UserGuid) ? user : null;
        }

        private Models.MostRecentlyUsedControl GetMostRecentlyUsedForParent(Form form)
        {
            // The parent entry needs a data source, so a missing control or one without a SourceId
            // gives no entry.
            var parentControl = form.GetControlFromForm(Forms.Profiling.Sources.FreeTextParentId);

            if (parentControl?.SourceId == null)
            {
                return null;
            }

            return new Models.MostRecentlyUsedControl()
            {
                ControlId = parentControl.Id,
                Values = this.GetValuesBySourceId(parentControl.SourceId.Value)
            };
        }

        private Models.MostRecentlyUsedControl GetMostRecentlyUsedForChild(Form form)
        {
            var childControl = form.GetControlFromForm(Forms.Profiling.Sources.FreeTextChildId);
            // The setting is read even when the child control is absent; in that case it goes
            // unused and null is returned.
            var filterChildBasedOnParent = this._userSettingsService.GetSetting<string>(FilterChildMRUValuesBasedOnParentSettingName, false);

            // if the filter is enabled and filterChildBasedOnParent is set to 1 then only populate the autocomplete control with 
            // a parent id so we a query a further segment
            if (childControl != null
                && filterChildBasedOnParent == SettingEnabled)
            {
                // Values stays null in this branch, and only the parent source id constant is
                // passed on as ParentId.
                return new Models.MostRecentlyUsedControl()
                {
                    ControlId = childControl.Id,
                    ParentId = Forms.Profiling.Sources.FreeTextParentId
                };
            }

            if (childControl != null)
            {
                if (childControl.SourceId.HasValue)
                {
                    // Values that share an Id are collapsed to the first one met, so the list
                    // keeps one value per Id in source order. For example, ids 7, 3, 7 give 7 and
                    // 3. The parent list in GetMostRecentlyUsedForParent is not de-duplicated this
                    // way.
                    return new Models.MostRecentlyUsedControl()
                    {
                        ControlId = childControl.Id,
                        Values = this.GetValuesBySourceId(childControl.SourceId.Value)
                            .GroupBy(x => x.Id)
                            .Select(x => x.First())
                            .ToList()
                    };
                }
            }

            // Reached when there is no child control, or when the child control has no SourceId.
            return null;
        }
    }
}
