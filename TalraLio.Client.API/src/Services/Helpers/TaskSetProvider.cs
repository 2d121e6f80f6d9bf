/*
 * Builds the query for the tasks shown in a folder. It combines a folder-membership test, the
 * state filter from the folder filter helper, and a filter that hides deleted tasks and tasks
 * completed before a retention cutoff, then eagerly loads related entities. The cutoff comes from
 * the working day calculator, fed a span built from user settings or the fallbacks of two days or
 * 24 hours. Both of the other GetTasksInFolder overloads end in the one that takes a data folder.
 * The query is returned unexecuted so callers can add further operators.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Data.Constants;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.NetCommon;
using Folder = TalraLio.Client.API.Data.Model.Folder;
using Task = TalraLio.Client.API.Data.Model.Task;

namespace TalraLio.Client.API.Services.Helpers
{
    /// <summary>
    /// Service to return a task set based upon the users working day preferences.
    /// </summary>
    internal class TaskSetProvider : ITaskSetProvider
    {
        /// <summary>
        /// These fallbacks apply only when no setting row exists; a row whose value is not an
        /// integer yields 0 instead.
        /// </summary>
        internal static readonly int DefaultNumDays = 2;
        internal static readonly int DefaultNumHours = 24;

        private readonly IWorkingDayDateCalculator _workingDayDateCalculator;
        private readonly IFolderFilterHelper _folderFilterHelper;
        private readonly IModelConverter<Data.Model.Folder, Model.Folder> _converter;

        public TaskSetProvider(
            IWorkingDayDateCalculator workingDayDateCalculator, 
            IFolderFilterHelper folderFilterHelper,
            IModelConverter<Data.Model.Folder, Model.Folder> converter)
        {
            _workingDayDateCalculator = workingDayDateCalculator;
            _folderFilterHelper = folderFilterHelper;
            _converter = converter;
        }

        /// <summary>
        /// Returns an query with its expression tree still defined for the tasks in a folder
        /// </summary>
        /// <param name="uow"></param>
        /// <param name="folderGuid"></param>
        public IQueryable<Task> GetTasksInFolder(IUnitOfWork uow, Guid folderGuid)
        {
            var folderRepository = uow.GetRepository<Folder>();
            var taskRepository = uow.GetRepository<Task>();
            var userSettingsRepository = uow.GetRepository<UserSetting>();
            // The found folder is passed on unchanged; if the lookup yields null, the final
            // overload returns null rather than a query.
            var folder = folderRepository.GetById(folderGuid);

            return GetTasksInFolder(taskRepository, userSettingsRepository, folder);
        }

        /// <summary>
        /// Returns an query with its expression tree still defined for the tasks in a folder
        /// </summary>
        /// <param name="taskRepository"></param>
        /// <param name="userSettingsRepository"></param> 
        /// <param name="serviceFolder"></param>
        /// <returns></returns>
        public IQueryable<Task> GetTasksInFolder(
            IRepository<Task> taskRepository, 
            IRepository<UserSetting> userSettingsRepository, 
            Model.Folder serviceFolder)
        {
            // The service folder is mapped back to the data model so that the query logic runs on
            // only one folder shape.
            Data.Model.Folder dataFolder = _converter.ToDataModel(serviceFolder);

            return GetTasksInFolder(taskRepository, userSettingsRepository, dataFolder);
        }

        /// <summary>
        /// Returns an query with its expression tree still defined for the tasks in a folder
        /// </summary>
        /// <param name="taskRepository"></param>
        /// <param name="userSettingsRepository"></param> 
        /// <param name="dataFolder"></param>
        /// <returns></returns>
        public IQueryable<Task> GetTasksInFolder(
            IRepository<Task> taskRepository, 
            IRepository<UserSetting> userSettingsRepository, 
            Data.Model.Folder dataFolder)
        {
            // A null folder gives a null result, not an empty query, so callers must check before
            // adding operators.
            if (dataFolder != null) 
            {
                // The span depends on the folder type. For example, a two-day span gives a cutoff
                // two working days back, with Saturday and Sunday skipped.
                var completionExpiration = _workingDayDateCalculator.GetRetentionExpirationDate(
                    GetTimeSpanForFolderType(userSettingsRepository, dataFolder));
                var tasksInFolderQuery = taskRepository.GetAll();
                // The stored short type is cast to the enum; a value the helper does not list gets
                // its match-all filter.
                var folderTaskPredicate = _folderFilterHelper.GetPredicateForFolderType((TalraLioFolderType) dataFolder.Type);
                var folderId = dataFolder.Id;

                // Check if the folder is a local folder, in which case we use a fixed guid value, instead the current folder
                if (dataFolder.ParentId.Equals(PelriRo.Folders.Local))
                {
                    // Membership is then tested against the Local folder id, so which local folder
                    // shows a task is decided only by the state predicate.
                    folderId = PelriRo.Folders.Local;
                }

                // A task can belong to several folders, so Any checks whether one of them has the
                // target id; results are ordered newest-created first.
                tasksInFolderQuery = tasksInFolderQuery.Where(x => x.Folders.Any(folder => folder.Id == folderId))
                                           .Where(folderTaskPredicate)
                                           .OrderByDescending(x => x.Created);

                // Selectively include sub-entities
                return tasksInFolderQuery.Where(x => (!x.Completed.HasValue || x.Completed.Value >= completionExpiration)
                                                        && x.State != PelriRo.DictationState.Deleted)
                                             .Include(x => x.PriorityModel)
                                             .Include(x => x.PriorityModel.LanguageText)
                                             .Include(x => x.PriorityModel.DescriptionText)
                                             .Include(x => x.WorkTypeName)
                                             .Include(x => x.StepText)
                                             .Include(x => x.StateIcon)
                                             .Include(x => x.CustomAttributes) 
                                             .Include(x => x.DeadlineEntries)
                                             .Include(x => x.DeadlineStateText);
            }

            // Reached only when no folder was supplied or found.
            return null;
        }

        /// <summary>
        /// Returns the <see cref="TimeSpan"/> for a given folder type, based upon user settings established by the user
        /// </summary>
        /// <param name="userSettingsRepository"></param>
        /// <param name="folder"></param>
        /// <returns></returns>
        private TimeSpan GetTimeSpanForFolderType(IRepository<UserSetting> userSettingsRepository, Data.Model.Folder folder)
        {
            // The settings query is built once, and each branch runs at most one FirstOrDefault on
            // it.
            var userSettingsQuery = userSettingsRepository.GetAll();
            UserSetting userSetting = null;
            int numDays = 0;
            int numHours = 0;

            // Non-local folders, apart from the two secretary-complete types, use an hours
            // setting; with no row this gives 24 hours, a one-day span.
            if (!folder.ParentId.Equals(PelriRo.Folders.Local)
                && folder.Type != (short) TalraLioFolderType.SecretaryComplete
                && folder.Type != (short) TalraLioFolderType.SecretaryCompleteShared)
            {
                userSetting = userSettingsQuery.FirstOrDefault(setting => setting.SettingKey == UserSettingKeys.FoldersSecretariesCompletedHours);
                numHours = userSetting != null ? GetValueFromUserSettings(userSetting) : DefaultNumHours;
            }
            else
            {
                // Local folders and the secretary-complete types use a day count, and Incomplete
                // reaches this switch only as a local folder. For example, a local Complete folder
                // with setting "5" gives five days, and a local drafts folder gets the two-day
                // default.
                switch ((TalraLioFolderType) folder.Type)
                {
                    case TalraLioFolderType.Incomplete:
                    case TalraLioFolderType.SecretaryComplete:
                    case TalraLioFolderType.SecretaryCompleteShared:
                        userSetting = userSettingsQuery.FirstOrDefault(setting => setting.SettingKey == UserSettingKeys.FoldersWIPCompletedDays);
                        numDays = userSetting != null ? GetValueFromUserSettings(userSetting) : DefaultNumDays;
                        break;
                    case TalraLioFolderType.Complete:
                        userSetting = userSettingsQuery.FirstOrDefault(setting => setting.SettingKey == UserSettingKeys.FoldersCompletedCompletedDays);
                        numDays = userSetting != null ? GetValueFromUserSettings(userSetting) : DefaultNumDays;
                        break;
                    default:
                        numDays = DefaultNumDays;
                        break;
                }
            }

            // Each branch sets only one of the two counts, so 2 days gives TimeSpan(2, 0, 0, 0)
            // and 24 hours gives one day. A setting of 0 gives a zero span, so the cutoff is the
            // current time.
            return new TimeSpan(numDays, numHours, 0, 0);
        }

        private int GetValueFromUserSettings(UserSetting userSetting)
        {
            int value;

            // The TryParse result is ignored, so an empty or non-numeric value yields 0 rather
            // than the default.
            int.TryParse(userSetting.SettingValue, out value);
            return value;
        }
    }
}
