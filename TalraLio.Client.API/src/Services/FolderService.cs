/*
 * Relays local data-model change notifications about folders, folder objects, tasks and folder
 * notification settings into public folder and task events, and passes folder queries and updates
 * on to a folder worker. The constructor stores the processors, worker, filter helper and logger,
 * then registers nine handlers with the notification service. Each handler gives the changed
 * models to one processor to build client model results, then hands them with the batch's UpdateId
 * to a Fire method. Each Fire method checks for a listener and a usable payload before raising the
 * event through FireAsync. The two update methods check their argument, call the worker, and turn
 * failures into ApiException.
 */
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Common.Events;
using TalraLio.Client.API.Common.Logging;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Processors;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.NetCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Folder = TalraLio.Client.API.Data.Model.Folder;
using FolderObject = TalraLio.Client.API.Data.Model.FolderObject;
using FolderNotificationSettings = TalraLio.Client.API.Data.Model.FolderNotificationSettings;

namespace TalraLio.Client.API.Services
{
    using Helpers;

    /// <summary>
    /// Turns local model change notifications into folder and task events, each raised off the
    /// calling thread through FireAsync.
    /// </summary>
    internal class FolderService : BaseService<Folder, Model.Folder>, IFolderService
    {
        /// <summary>
        /// Each processor converts one kind of data-model change into client model results, and
        /// each handler below uses the processor that matches its event type.
        /// </summary>
        private readonly IFolderObjectsUpdateProcessor _folderObjectsUpdateProcessor;
        private readonly ITasksUpdateProcessor _tasksUpdateProcessor;
        private readonly IFoldersUpdateProcessor _foldersUpdateProcessor;
        private readonly IFolderNotificationUpdateProcessor _folderNotificationUpdateProcessor;
        /// <summary>
        /// This is the same worker passed to the base constructor, and queries and updates here
        /// call it directly.
        /// </summary>
        private readonly IFolderWorker _folderWorker;
        private readonly IFolderFilterHelper _folderFilterHelper;
        private readonly ILogger _logger;
        /// <summary>
        /// Most handlers compare these events to null before processing, so a handler attached
        /// later receives nothing for changes that arrived earlier.
        /// </summary>
        public event FoldersAddedHandler FoldersAdded;
        public event FoldersUpdatedHandler FoldersUpdated;
        public event FoldersDeletedHandler FoldersDeleted;
        public event TasksAddedToFoldersHandler TasksAddedToFolders;
        public event TasksRemovedFromFoldersHandler TasksRemovedFromFolders;
        public event FolderNotificationUpdatedHandler FolderNotificationUpdated;

        public FolderService(
            INotificationService notificationService,
            IFolderObjectsUpdateProcessor folderObjectsUpdateProcessor,
            ITasksUpdateProcessor tasksUpdateProcessor,
            IFoldersUpdateProcessor foldersUpdateProcessor,
            IFolderNotificationUpdateProcessor folderNotificationUpdateProcessor,
            IFolderWorker folderWorker,
            IFolderFilterHelper folderFilterHelper,
            TaskFactory taskFactory,
            ILogger logger) : base(folderWorker, taskFactory)
        {
            _folderObjectsUpdateProcessor = folderObjectsUpdateProcessor;
            _tasksUpdateProcessor = tasksUpdateProcessor;
            _foldersUpdateProcessor = foldersUpdateProcessor;
            _folderNotificationUpdateProcessor = folderNotificationUpdateProcessor;
            _folderWorker = folderWorker;
            _folderFilterHelper = folderFilterHelper;
            _logger = logger;

            // Subscribing in the constructor means change notifications can arrive as soon as the
            // service exists, before any handler has attached to its events.
            Subscribe(notificationService);
        }

        /// <summary>
        /// Delegates straight to the worker with no argument check or exception wrapping, unlike
        /// the update methods.
        /// </summary>
        public FolderCounts GetFolderCounts(Guid folderGuid)
        {
            return _folderWorker.GetFolderCounts(folderGuid);
        }

        public FolderCount GetMainCount(Guid folderGuid)
        {
            return _folderWorker.GetMainCount(folderGuid);
        }

        public void UpdateExpandedState(IList<Model.Folder> foldersToUpdate)
        {
            // The null check sits outside the try, so callers get ArgumentNullException itself and
            // not a wrapped ApiException.
            if (foldersToUpdate == null)
            {
                throw new ArgumentNullException("foldersToUpdate");
            }

            try
            {
                // An ApiException from the worker is logged and rethrown unchanged, and any other
                // exception is converted by ToApiException with the same message and the logger.
                _folderWorker.UpdateExpandedState(foldersToUpdate);
            }
            catch (ApiException ex)
            {
                _logger.Error(ex, "Failed to update folders");
                // A bare throw keeps the original stack trace.
                throw;
            }
            catch (Exception ex)
            {
                throw ex.ToApiException("Failed to update folders", _logger);
            }
        }

        public IEnumerable<Model.Folder> GetFoldersForTask(Guid taskId, bool includeLocal = false)
        {
            // The map is built for this one task only, so it cannot answer for other tasks.
            var map = _folderWorker.GetFolderMap(new[] { taskId });
            return map.GetFoldersForTask(taskId, includeLocal);
        }

        /// <summary>
        /// Maps a task state Guid to a local folder type through the filter helper only.
        /// </summary>
        public TalraLioFolderType GetLocalFolderTypeForTaskState(Guid state)
        {
            return _folderFilterHelper.GetLocalFolderTypeForTaskState(state);
        }

        private void Subscribe(INotificationService notificationService)
        {
            // Each call pairs an event type with its argument type and handler; only these kinds
            // reach the service, so deleted tasks and deleted notification settings, for example,
            // raise nothing here.
            notificationService.Subscribe<ModelsAddedEvent<Folder>, ModelsAddedEventArgs<Folder>>(OnFoldersAdded);
            notificationService.Subscribe<ModelsUpdatedEvent<Folder>, ModelsUpdatedEventArgs<Folder>>(OnFoldersUpdated);
            notificationService.Subscribe<ModelsDeletedEvent<Folder>, ModelsDeletedEventArgs<Folder>>(OnFoldersDeleted);
            notificationService.Subscribe<ModelsAddedEvent<FolderObject>, ModelsAddedEventArgs<FolderObject>>(OnFolderObjectsAdded);
            notificationService.Subscribe<ModelsDeletedEvent<FolderObject>, ModelsDeletedEventArgs<FolderObject>>(OnFolderObjectsDeleted);
            notificationService.Subscribe<ModelsAddedEvent<Data.Model.Task>, ModelsAddedEventArgs<Data.Model.Task>>(OnTasksAdded);
            notificationService.Subscribe<ModelsUpdatedEvent<Data.Model.Task>, ModelsUpdatedEventArgs<Data.Model.Task>>(OnTasksUpdated);
            notificationService.Subscribe<ModelsAddedEvent<FolderNotificationSettings>, ModelsAddedEventArgs<FolderNotificationSettings>>(OnFolderSettingsAdded);
            notificationService.Subscribe<ModelsUpdatedEvent<FolderNotificationSettings>, ModelsUpdatedEventArgs<FolderNotificationSettings>>(OnFolderSettingsUpdated);
        }

        private void OnFoldersAdded(ModelsAddedEventArgs<Folder> folders)
        {
            // Processing is skipped when no one listens, so the processor does no work that would
            // be thrown away.
            if (FoldersAdded != null)
            {
                // A null result from the processor is dropped by FireFoldersAdded, but an empty
                // list is still raised.
                var folderList = _foldersUpdateProcessor.ProcessAdded(folders.ModelsAdded);
                FireFoldersAdded(folderList, folders.UpdateId);
            }
        }

        private void OnFoldersUpdated(ModelsUpdatedEventArgs<Folder> modelUpdatedPayloads)
        {
            if (FoldersUpdated != null)
            {
                var folderList = _foldersUpdateProcessor.ProcessUpdated(modelUpdatedPayloads.ModelsUpdated);
                FireFoldersUpdated(folderList, modelUpdatedPayloads.UpdateId);
            }
        }

        private void OnFoldersDeleted(ModelsDeletedEventArgs<Folder> folders)
        {
            if (FoldersDeleted != null)
            {
                // The processor's result goes to listeners as is, with no null or empty check.
                var folderIdsRemoved = _foldersUpdateProcessor.ProcessRemoved(folders.ModelsDeleted);

                // Raised directly on the notifying thread, unlike the other events, which go
                // through FireAsync.
                FoldersDeleted(this, folderIdsRemoved, folders.UpdateId);
            }
        }

        public void UpdateFolderNotificationSettings(Model.Folder folder)
        {
            // As in UpdateExpandedState, this check is outside the try, so the
            // ArgumentNullException is not replaced.
            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            try
            {
                _folderWorker.UpdateFolderNotificationSettings(folder);
            }
            catch (Exception ex)
            {
                _logger.Error($"Failed to update folder, error: {ex.Message}");
                // The original exception is only logged by message; callers get a new ApiException
                // without it as the inner cause.
                throw new ApiException("Failed to update folder");
            }
        }

        private void OnFolderObjectsAdded(ModelsAddedEventArgs<FolderObject> folderObjects)
        {
            // Either listener is enough to trigger processing, since one result feeds both the
            // task event and the folders-updated event.
            if (TasksAddedToFolders != null || FoldersUpdated != null)
            {
                // The result maps each folder to the tasks newly placed in it, e.g. adding task T
                // to folders A and B gives {A: [T], B: [T]}.
                var groupedTasks = _folderObjectsUpdateProcessor.ProcessFolderObjectsAdded(folderObjects.ModelsAdded);
                FireTasksAdded(groupedTasks, folderObjects.UpdateId);
                // Every folder that gained a task also gets a folders-updated event, e.g. [A, B]
                // from the map above. With an empty map the task event is dropped, but an empty
                // folders-updated list is still raised.
                FireFoldersUpdated(groupedTasks.Keys.ToList(), folderObjects.UpdateId);
            }
        }

        private void OnFolderObjectsDeleted(ModelsDeletedEventArgs<FolderObject> folderObjects)
        {
            if (TasksRemovedFromFolders != null || FoldersUpdated != null)
            {
                var groupedTasks = _folderObjectsUpdateProcessor.ProcessFolderObjectsDeleted(folderObjects.ModelsDeleted);
                // Removals from folders under the Local parent are left out of the removed-tasks
                // event, but those folders still get a folders-updated event below.
                var removedTasks = groupedTasks.Where(x => x.Key.ParentId != PelriRo.Folders.Local).ToDictionary(x => x.Key, y => y.Value);
                // E.g. groups {A (parent Local): [t1], B: [t2]} give removedTasks {B: [t2]}, while
                // FoldersUpdated still gets [A, B]. If every removal was under Local, the task
                // event is dropped as empty.
                FireTasksRemoved(removedTasks, folderObjects.UpdateId);
                FireFoldersUpdated(groupedTasks.Keys.ToList(), folderObjects.UpdateId);
            }
        }

        private void OnTasksAdded(ModelsAddedEventArgs<Data.Model.Task> tasksAdded)
        {
            if (TasksAddedToFolders != null || FoldersUpdated != null)
            {
                // New tasks only raise TasksAddedToFolders from here, and no folders-updated event
                // is raised for them.
                var tasks = _tasksUpdateProcessor.ProcessTasksAddedToFolder(tasksAdded.ModelsAdded);

                FireTasksAdded(tasks, tasksAdded.UpdateId);
            }
        }

        private void OnTasksUpdated(ModelsUpdatedEventArgs<Data.Model.Task> modelUpdatedPayloads)
        {
            // Runs with no listener check, because three different events may come from one batch
            // of task updates.
            var updatedFolders = _tasksUpdateProcessor.ProcessFolderUpdates(modelUpdatedPayloads.ModelsUpdated);
            // if folders have updated, send off a folders updated event 

            var moveEvents = _tasksUpdateProcessor.ProcessTasksMovedFolders(modelUpdatedPayloads.ModelsUpdated);
            // The two maps hold the sides of a move, matching the Fire methods' parameter types:
            // the removed side maps source folders to task ids, and the added side maps
            // destination folders to task objects. E.g. moving T from A to B gives removed {A:
            // [T's id]} and added {B: [T]}.
            var movedFromFolders = moveEvents.FolderTasksRemoved;
            var movedToFolders = moveEvents.FolderTasksAdded;
            // Folder updates are raised before task moves, so listeners see refreshed folders
            // first. Because each event goes through FireAsync, their real order is not
            // guaranteed.
            if (updatedFolders.Any())
            {
                // The Any check skips an empty list here, although FireFoldersUpdated on its own
                // would still raise it.
                FireFoldersUpdated(updatedFolders, modelUpdatedPayloads.UpdateId);
            }
            if (movedToFolders.Any())
            {
                FireTasksAdded(movedToFolders, modelUpdatedPayloads.UpdateId);
            }
            if (movedFromFolders.Any())
            {
                FireTasksRemoved(movedFromFolders, modelUpdatedPayloads.UpdateId);
            }
        }

        private void OnFolderSettingsAdded(ModelsAddedEventArgs<FolderNotificationSettings> folderNotifications)
        {
            if (FolderNotificationUpdated != null)
            {
                // Added and updated settings both end in the same FolderNotificationUpdated event,
                // so listeners cannot tell the two apart.
                var folders = _folderNotificationUpdateProcessor.ProcessNotificationAdded(folderNotifications.ModelsAdded);
                FireFolderNotificationUpdated(folders, folderNotifications.UpdateId);
            }
        }

        private void OnFolderSettingsUpdated(ModelsUpdatedEventArgs<FolderNotificationSettings> folderNotifications)
        {
            if (FolderNotificationUpdated != null)
            {
                var folders = _folderNotificationUpdateProcessor.ProcessNotificationUpdates(folderNotifications.ModelsUpdated);
                FireFolderNotificationUpdated(folders, folderNotifications.UpdateId);
            }
        }

        /// <summary>
        /// A null list raises nothing; an empty list is still raised.
        /// </summary>
        private void FireFoldersAdded(IList<Model.Folder> folders, Guid updateId)
        {
            if (FoldersAdded != null && folders != null)
            {
                FireAsync(() => FoldersAdded(this, folders, updateId));
            }
        }

        private void FireFoldersUpdated(IList<Model.Folder> folders, Guid updateId)
        {
            // Called from the folder-update, folder-object and task-update handlers, so events
            // raised from one notification carry the same UpdateId.
            if (FoldersUpdated != null && folders != null)
            {
                FireAsync(() => FoldersUpdated(this, folders, updateId));
            }
        }

        private void FireTasksAdded(IDictionary<Model.Folder, IList<Model.Task>> folderTasks, Guid updateId)
        {
            // Empty dictionaries are dropped, so listeners never get an event with no folders.
            if (TasksAddedToFolders != null && folderTasks != null && folderTasks.Count > 0)
            {
                FireAsync(() => TasksAddedToFolders(this, folderTasks, updateId));
            }
        }

        private void FireTasksRemoved(IDictionary<Model.Folder, IList<Guid>> folderTasks, Guid updateId)
        {
            // Follows the same rule as FireTasksAdded: a null or empty dictionary raises nothing.
            if (TasksRemovedFromFolders != null && folderTasks != null && folderTasks.Count > 0)
            {
                FireAsync(() => TasksRemovedFromFolders(this, folderTasks, updateId));
            }
        }

        private void FireFolderNotificationUpdated(IList<Model.Folder> folders, Guid updateId)
        {
            // Unlike FireFoldersUpdated, an empty list raises nothing here.
            if (FolderNotificationUpdated != null && folders != null && folders.Any())
            {
                FireAsync(() => FolderNotificationUpdated(this, folders, updateId));
            }
        }
    }
}
