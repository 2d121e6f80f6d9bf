/*
 * Reads and updates folders for the client API on top of a unit-of-work and repository layer,
 * converting folder data models to API models through the base worker. While API models are
 * prepared, a folder name stored as a GUID is swapped for the matching language text. Task figures
 * start from the task set provider, which yields the tasks in a folder. GetFolderCounts splits
 * those tasks into pending, in-progress, imminent and overdue buckets, and GetMainCount gives the
 * headline count. Public methods open their own unit of work, and the write methods save once
 * after all their changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using TalraLio.Services.Factory;

using Folder = TalraLio.Client.API.Model.Folder;
using ClientTask = TalraLio.Client.API.Data.Model.Task;
using NetCommon = TalraLio.NetCommon;
using LanguageText = TalraLio.Client.API.Data.Model.LanguageText;

namespace TalraLio.Client.API.Services.Workers
{
    internal class FolderWorker
        : WorkerBase<Data.Model.Folder, Model.Folder>, IFolderWorker
    {
        /// <summary>
        /// Supplies the query of tasks in a folder that both count paths start from.
        /// </summary>
        private readonly ITaskSetProvider _taskSetProvider;

        public FolderWorker(
            IUnitOfWorkProvider uowProvider,
            IConverterProvider converterProvider,
            ITaskSetProvider taskSetProvider)
            : base(uowProvider, converterProvider)
        {
            _taskSetProvider = taskSetProvider;
        }

        public IFolderMap GetFolderMap(IEnumerable<Guid> relevantTasks)
        {
            using (var uow = GetUnitOfWork(false))
            {
                var repository = uow.GetRepository<Data.Model.Folder>();
                var queryableTaskGuids = relevantTasks.AsQueryable();
               
                // A folder is selected when it holds at least one relevant task or sits directly
                // under the local folder, so a local child with none of the tasks still appears
                // with an empty guid list. Each result keeps only those of the folder's task ids
                // that are in relevantTasks.
                var queryableFolders = repository.GetAll().Where(f => f.Tasks.Any(t => queryableTaskGuids.Contains(t.Id))
                || f.ParentId == NetCommon.PelriRo.Folders.Local)
                .Select(f => new { Folder = f, TaskGuids = f.Tasks.Select(t => t.Id).Where(t => queryableTaskGuids.Contains(t)) });

                var dataModels = queryableFolders.Select(x => x.Folder);
                // The same query is enumerated again below to build the guid lookup, so the
                // converted folders and the lookup rest on one filter.
                var folders = GetApiModels(dataModels);

                // Keyed by folder id so that each converted folder can find its own task list in
                // the loop below.
                var folderTaskGuidAssociations = queryableFolders.ToDictionary(x => x.Folder.Id, x => x.TaskGuids.ToList());

                // Pass our data model list of tasks to create the map
                var map = new FolderMap();
                foreach (var folder in folders)
                {
                    map.Add(folder, folderTaskGuidAssociations[folder.Id]);
                }

                return map;
            }
        }

        /// <summary>
        /// After the base references are loaded, this also loads the notification settings
        /// reference of every folder in the collection, using a separate unit of work.
        /// </summary>
        public override void SatisfyReferences(ICollection<Data.Model.Folder> dataModel)
        {
            base.SatisfyReferences(dataModel);
            using (var uow = GetUnitOfWork(false))
            {
                var repo = uow.GetRepository<Data.Model.Folder>();
                foreach (var folder in dataModel)
                {
                    repo.LoadReference(folder, x => x.FolderNotificationSettings);
                }
            }
        }

        protected override void PrepareApiModel(
            Model.Folder serviceModel,
            IUnitOfWork uow,
            IRepository<Data.Model.Folder> repository)
        {
            var languageTextRepository = uow.GetRepository<LanguageText>();
            SetFolderText(serviceModel, languageTextRepository);
        }

        protected override void PrepareApiModels(List<Model.Folder> serviceModels, IUnitOfWork uow, IRepository<Data.Model.Folder> repository)
        {
            var languageTextRepository = uow.GetRepository<LanguageText>();
            foreach (var serviceModel in serviceModels)
            {
                SetFolderText(serviceModel, languageTextRepository);
            }
        }

        /// <summary>
        /// A name that parses as a GUID is treated as a language text id and replaced by that text.
        /// A name that is not a GUID, or a GUID with no matching row, is left unchanged.
        /// </summary>
        private static void SetFolderText(Model.Folder folder, IRepository<LanguageText> languageTextRepository)
        {
            Guid languageTextId;
            if (Guid.TryParse(folder.Name, out languageTextId))
            {
                var languageText = languageTextRepository.GetById(languageTextId);
                if (languageText != null)
                {
                    folder.Name = languageText.Text;
                }
            }
        }

        /// <summary>
        /// Builds per-state counts and floored durations for one folder, plus the headline Count.
        /// For a guid with no folder, the FolderCounts object comes back as constructed, with no
        /// figures set here.
        /// </summary>
        public FolderCounts GetFolderCounts(Guid folderGuid)
        {
            using (var uow = GetUnitOfWork(false))
            {
                var counts = new FolderCounts(folderGuid);
                var taskRepo = uow.GetRepository<Data.Model.Task>();
                var settingsRepo = uow.GetRepository<Data.Model.UserSetting>();
                var folderRepo = uow.GetRepository<Data.Model.Folder>();
                var folder = folderRepo.GetById(folderGuid);
                if (folder != null)
                {
                    // Tasks are filtered by author guid and worktype guid using the user settings
                    var queryableTasks = _taskSetProvider.GetTasksInFolder(taskRepo, settingsRepo, folder);

                    var queryablePendingTasks = queryableTasks.Where(x => x.State == NetCommon.PelriRo.DictationState.Pending);
                    var queryableInProgressTasks = queryableTasks.Where(x => x.State == NetCommon.PelriRo.DictationState.InProgress);
                    // Imminent and overdue are told apart by EscalateIndicator 1 and 2, and both
                    // exclude only completed tasks, so a pending task can be counted both as
                    // pending and as imminent.
                    var queryableImminentTasks = queryableTasks.Where(x => x.EscalateIndicator == 1 && x.State != NetCommon.PelriRo.DictationState.Complete);
                    var queryableOverdueTasks = queryableTasks.Where(x => x.EscalateIndicator == 2 && x.State != NetCommon.PelriRo.DictationState.Complete);

                    // Update counts
                    // Round at the nearest 10 seconds (to avoid unnecessary SignalR updates)
                    counts.Pending.Count = queryablePendingTasks.Count();
                    // Same ten-second floor as in GetMainCount, e.g. a pending total of 59 reports
                    // 50 and 60 reports 60. The sum is a long (0 for no tasks), so the division is
                    // integral.
                    counts.Pending.Duration = ((queryablePendingTasks.Sum(x => (long?)x.Length) ?? 0) / 10) * 10;
                    counts.InProgress.Count = queryableInProgressTasks.Count();
                    counts.InProgress.Duration = ((queryableInProgressTasks.Sum(x => (long?)x.Length) ?? 0) / 10) * 10; ;
                    counts.Imminent.Count = queryableImminentTasks.Count();
                    counts.Imminent.Duration = ((queryableImminentTasks.Sum(x => (long?)x.Length) ?? 0) / 10) * 10;
                    counts.Overdue.Count = queryableOverdueTasks.Count();
                    counts.Overdue.Duration = ((queryableOverdueTasks.Sum(x => (long?)x.Length) ?? 0) / 10) * 10;

                    // Main folders and folders outside the local folder reuse the pending figures.
                    // Only a non-main folder directly under the local folder goes through
                    // GetMainCount, which counts all of its tasks rather than only pending ones.
                    if (folder.Type == (int)TalraLio.Enums.FolderTypes.Main)
                    {
                        counts.Count.Count = counts.Pending.Count;
                        counts.Count.Duration = counts.Pending.Duration;
                    }
                    else
                    {
                        if (!folder.ParentId.Equals(NetCommon.PelriRo.Folders.Local))
                        {
                            counts.Count.Count = counts.Pending.Count;
                            counts.Count.Duration = counts.Pending.Duration;
                        }
                        else
                        {
                            var mainCounds = GetMainCount(queryableTasks, folder);
                            counts.Count.Count = mainCounds.Count;
                            counts.Count.Duration = mainCounds.Duration;
                        }
                    }
                }
                return counts;
            }
        }

        /// <summary>
        /// Looks up the folder and returns an empty FolderCount when the guid matches no folder.
        /// </summary>
        public FolderCount GetMainCount(Guid folderGuid)
        {
            using (var uow = GetUnitOfWork(false))
            {
                var taskRepo = uow.GetRepository<Data.Model.Task>();
                var settingsRepo = uow.GetRepository<Data.Model.UserSetting>();
                var folderRepo = uow.GetRepository<Data.Model.Folder>();
                var folder = folderRepo.GetById(folderGuid);
                if (folder != null)
                {
                    // Tasks are filtered by author guid and worktype guid using the user settings
                    var queryableTasks = _taskSetProvider.GetTasksInFolder(taskRepo, settingsRepo, folder);
                    return GetMainCount(queryableTasks, folder);
                }
            }
            return new FolderCount();
        }

        /// <summary>
        /// Writes only the ReceiveNotifications flag, using the folder id as the settings id,
        /// inserting the settings row or updating the existing one before saving.
        /// </summary>
        public void UpdateFolderNotificationSettings(Folder folder)
        {
            using (var uow = GetUnitOfWork())
            {
                var repository = uow.GetRepository<Data.Model.FolderNotificationSettings>();
                repository.AddOrUpdate(new Data.Model.FolderNotificationSettings()
                {
                    ReceiveNotifications = folder.ReceiveNotifications,
                    Id = folder.Id
                });
                uow.Save();
            }
        }


        /// <summary>
        /// Get the main count for the specificed folder
        /// </summary>
        private FolderCount GetMainCount(IQueryable<ClientTask> queryableTasks, Data.Model.Folder folder)
        {
            IQueryable<ClientTask> tasks = queryableTasks;

            // Main folders and folders outside the local folder only count pending tasks;
            // other folders under the local folder count all of their tasks.
            if (folder.Type == (int)TalraLio.Enums.FolderTypes.Main || !folder.ParentId.Equals(NetCommon.PelriRo.Folders.Local))
            {
                tasks = queryableTasks.Where(x => x.State == NetCommon.PelriRo.DictationState.Pending);
            }

            // 10 is a constant used to round the task duration to the 10 seconds to increase the performance of the site.
            var mainCounts = tasks.GroupBy(all => true)
                       .Select(g => new { Count = g.Count(), Sum = g.Sum(x => x.Length) })
                       .SingleOrDefault();

            var mainCount = new FolderCount();
            // Grouping every task under one constant key gets the count and the sum in a single
            // query. With no tasks there is no group, so SingleOrDefault gives null and both
            // figures fall back to 0.
            mainCount.Count = mainCounts?.Count ?? 0;
            // With an integral sum the division floors to a multiple of ten, e.g. a summed length
            // of 47 gives 40.
            mainCount.Duration = (long)((mainCounts?.Sum ?? 0) / 10 * 10);

            // Errors are checked on the unfiltered tasks, so a task in sync error flags the folder
            // even when only pending tasks are counted.
            mainCount.HasErrors = queryableTasks.Any(x => x.SyncStatus == (int)NetCommon.PelriRo.SyncStatus.Error);

            return mainCount;
        }

        #region Folders Expanded State Methods

        /// <summary>
        /// Copies IsExpanded from each given folder onto its stored row. A null list throws, an
        /// empty list returns before any unit of work is opened, and null entries in the list are
        /// skipped.
        /// </summary>
        public void UpdateExpandedState(IList<Folder> foldersToUpdate)
        {

            if (foldersToUpdate == null)
            {
                throw new ArgumentNullException(nameof(foldersToUpdate));
            }

            if (foldersToUpdate.Count == 0)
            {
                return;
            }

            using (var uow = GetUnitOfWork(true, true))
            {
                var folderRepo = uow.GetRepository<TalraLio.Client.API.Data.Model.Folder>();

                foreach (var folder in foldersToUpdate)
                {
                    if(folder == null)
                    {
                        continue;
                    }

                    var readFolder = folderRepo.GetById(folder.Id);
                    if(readFolder == null)
                    {
                        // Throwing here skips the Save call below, so no expanded state changed
                        // earlier in this loop is saved by this call.
                        throw new ApiException(ErrorCode.FolderNotFound);
                    }

                    readFolder.IsExpanded = folder.IsExpanded;
                }

                uow.Save();
            }
        }

        #endregion
    }
}
