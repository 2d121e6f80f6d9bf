using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.NetCommon;
using ApiModel = TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Processors
{
    using Model = TalraLio.Client.API.Data.Model;
    /// <summary>
    /// Update processor for processing model updates relating to tasks
    /// </summary>
    internal class TasksUpdateProcessor : UpdateProcessorBase<ApiModel.Task, Model.Task>, ITasksUpdateProcessor
    {
        private readonly ITaskWorker _taskWorker;
        private readonly IFolderWorker _folderWorker;
        private readonly IUserSettingsWorker _userSettingsWorker;
        private readonly IFolderFilterHelper _folderFilterHelper;
        private readonly IWorkingDayDateCalculator _workingDayDateCalculator;

        public TasksUpdateProcessor(ITaskWorker taskWorker, IFolderWorker folderWorker, IUserSettingsWorker userSettingsWorker, IFolderFilterHelper folderFilterHelper, IWorkingDayDateCalculator workingDayDateCalculator) : base(taskWorker)
        {
            _taskWorker = taskWorker;
            _folderWorker = folderWorker;
            _userSettingsWorker = userSettingsWorker;
            _folderFilterHelper = folderFilterHelper;
            _workingDayDateCalculator = workingDayDateCalculator;
        }


        /// <summary>
        /// Processes tasks updated and returns the folders that need to be updated or refreshed
        /// </summary>
        /// <param name="modelUpdatedPayloads"></param>
        /// <returns>The folders that need to be updated or refreshed</returns>
        public IList<ApiModel.Folder> ProcessFolderUpdates(
            IList<ModelUpdatedPayload<Model.Task>> modelUpdatedPayloads)
        {
            IList<ApiModel.Folder> folderResult = new List<ApiModel.Folder>();

            IEnumerable<Guid> taskIds = modelUpdatedPayloads.Select(x => x.NewModel.Id);
            // One map is built for all updated tasks up front so folder lookups inside the loop do
            // not go back to the worker.
            IFolderMap folderMap = _folderWorker.GetFolderMap(taskIds);

            /*Determine if the status of the task has been changed. If there is a task status change, the priority or
             * length of the task has changed, or hte sync status of the task is updating, the task is considered updated.
             * Any other change will not impact the UI.
             */
            List<ModelUpdatedPayload<Model.Task>> updatedTasks = modelUpdatedPayloads
                .Where(x => x.NewModel.State != x.OldModel.State ||
                            x.NewModel.Length != x.OldModel.Length ||
                            x.NewModel.Priority != x.OldModel.Priority ||
                            x.NewModel.SyncStatus != x.OldModel.SyncStatus).ToList();
            foreach (ModelUpdatedPayload<Model.Task> updatedTask in updatedTasks)
            {
                Model.Task oldTask = updatedTask.OldModel;
                Model.Task newTask = updatedTask.NewModel;

                //Get folders for local task
                if (folderMap.LocalTasks().Contains(newTask.Id))
                {
                    // The local folder is found from the task state, so a state change can move
                    // the task between local folders without any folder object changing.
                    ApiModel.Folder oldLocalFolder = FolderForState(oldTask.State, folderMap.LocalFolders().ToList());
                    ApiModel.Folder newLocalFolder = FolderForState(newTask.State, folderMap.LocalFolders().ToList());
                    bool localFolderHasChanged = FolderHasChanged(oldLocalFolder, newLocalFolder);
                    if (localFolderHasChanged)
                    {
                        // Both the old and new folders need a refresh when the task moves; either
                        // side may be null when no local folder matches that state.
                        if (oldLocalFolder != null)
                        {
                            if (!folderResult.Contains(oldLocalFolder))
                                folderResult.Add(oldLocalFolder);
                        }
                        if (newLocalFolder != null)
                        {
                            if (!folderResult.Contains(newLocalFolder))
                                folderResult.Add(newLocalFolder);
                        }
                    }
                    else
                    {
                        // No duplicate check here, so the same local folder can appear more than
                        // once when several tasks stay in it.
                        if (newLocalFolder != null)
                            folderResult.Add(newLocalFolder);
                    }
                }

                //Get folders for task
                IEnumerable<ApiModel.Folder> folders = folderMap.GetFoldersForTask(newTask.Id);
                foreach (var folder in folders)
                {
                    // Compared by Id rather than by reference, because the same folder may come
                    // back as different instances.
                    if (folderResult.All(x=>x.Id !=folder.Id))
                        folderResult.Add(folder);
                }
            }

            return folderResult;
        }

        /// <summary>
        /// Processes tasks updated and returns the tasks that moved folders and what folders they were
        /// added and removed from
        /// </summary>
        /// <param name="modelUpdatedPayloads"></param>
        /// <returns>The tasks that moved folders and what folders they were
        /// added and removed from</returns>
        public TasksMovedResult ProcessTasksMovedFolders(IList<ModelUpdatedPayload<Model.Task>> modelUpdatedPayloads)
        {
            IDictionary<ApiModel.Folder, IList<ApiModel.Task>> folderTasksAdded = new Dictionary<ApiModel.Folder, IList<ApiModel.Task>>();
            IDictionary<ApiModel.Folder, IList<Guid>> folderTasksRemoved = new Dictionary<ApiModel.Folder, IList<Guid>>();
            IFolderMap folderMap = _folderWorker.GetFolderMap(modelUpdatedPayloads.Select(x => x.NewModel.Id));

            // Only local tasks whose State changed can move between local folders; every other
            // update is ignored here.
            List<ModelUpdatedPayload<Model.Task>> updatedTasks = modelUpdatedPayloads
                .Where(x => folderMap.LocalTasks().Contains(x.NewModel.Id))
                .Where(x => x.NewModel.State != x.OldModel.State).ToList();
            foreach (ModelUpdatedPayload<Model.Task> updatedTask in updatedTasks)
            {
                Model.Task oldTask = updatedTask.OldModel;
                Model.Task newTask = updatedTask.NewModel;

                ApiModel.Folder oldLocalFolder = FolderForState(oldTask.State, folderMap.LocalFolders().ToList());
                ApiModel.Folder newLocalFolder = FolderForState(newTask.State, folderMap.LocalFolders().ToList());
                bool localFolderHasChanged = FolderHasChanged(oldLocalFolder, newLocalFolder);

                if (localFolderHasChanged)
                {
                    bool removeTask = true;

                    // Only a FollowUp to Completed move can keep the task in its old folder; every
                    // other folder change removes it.
                    if (oldLocalFolder != null && oldLocalFolder.FolderType == TalraLioFolderType.FollowUp
                        && newLocalFolder != null && newLocalFolder.FolderType == TalraLioFolderType.Completed)
                    {
                        // If moving to Completed, consider hte retention date before removing task from follow-up folder
                        int numberOfCompletedDaysToShow = _userSettingsWorker.GetLocalSetting<int>(Data.Constants.UserSettingKeys.FoldersWIPCompletedDays);
                        // A setting of zero turns off the retention check, so the task is always
                        // removed from FollowUp.
                        if (numberOfCompletedDaysToShow != 0)
                        {
                            // The setting is a number of days, for example 5 gives a TimeSpan of 5
                            // days handed to the working day calculator.
                            DateTime retentionExpirationDate = _workingDayDateCalculator.GetRetentionExpirationDate(new TimeSpan(numberOfCompletedDaysToShow, 0, 0, 0));
                            // A task completed on or after the expiration date is still inside the
                            // window and stays visible in FollowUp; a null Completed date lets it
                            // be removed.
                            if (newTask.Completed != null && newTask.Completed.Value >= retentionExpirationDate)
                            {
                                // Only remove the task if the completed date is before the retention date
                                removeTask = false;
                            }
                        }
                    }
                    // The task is always added to its new folder, even when it is also kept in the
                    // old one.
                    AddOrUpdate(folderTasksAdded, newLocalFolder,
                        _taskWorker.GetApiModel(newTask));
                
                    if (removeTask)
                    {
                        AddOrUpdate(folderTasksRemoved, oldLocalFolder, oldTask.Id);
                        if (newLocalFolder != null &&
                            newLocalFolder.FolderType == TalraLioFolderType.Completed)
                        {
                            // Once the task is Completed, its FollowUp and ToAssist folders also
                            // drop it, keyed by the task id.
                            RemoveTasksFromSecretaryFolders(folderMap, folderTasksRemoved, oldTask.Id);
                        }
                    }
                }
            }
            TasksMovedResult result = new TasksMovedResult()
            {
                FolderTasksAdded = folderTasksAdded,
                FolderTasksRemoved = folderTasksRemoved
            };

            return result;
        }
        
        /// <summary>
        /// Processes tasks added to folders and returns the folders that the tasks were added to
        /// and the tasks themselves
        /// </summary>
        /// <param name="tasksAdded"></param>
        /// <returns>The folders that tasks were added to and the tasks themselves</returns>
        public IDictionary<ApiModel.Folder, IList<ApiModel.Task>> ProcessTasksAddedToFolder(IList<Model.Task> tasksAdded)
        {
            IDictionary<ApiModel.Folder, IList<ApiModel.Task>> folderTasksAdded = new Dictionary<ApiModel.Folder, IList<ApiModel.Task>>();
            IFolderMap folderMap = _folderWorker.GetFolderMap(tasksAdded.Select(x => x.Id));

            // Tasks that are not local are left out, so they never produce folder entries here.
            List<Model.Task> localTasks = tasksAdded
                .Where(x => folderMap.LocalTasks().Contains(x.Id)).ToList();

            //We need the associations for all local tasks
            _taskWorker.SatisfyReferences(localTasks);
            // References are satisfied first so the API models built next have their associations,
            // including Status.
            var tasks = _taskWorker.GetApiModels(localTasks.AsQueryable());
            List<ApiModel.Folder> localFolders = folderMap.LocalFolders().ToList();
            foreach (var task in tasks)
            {
                // The second argument is passed as true, unlike the lookups in the other methods.
                IEnumerable<ApiModel.Folder> folders = folderMap.GetFoldersForTask(task.Id, true);

                foreach (var folder in folders)
                {
                    var localFolder = GetLocalFolder(folder, task, localFolders);

                    if (localFolder != null)
                        AddOrUpdate(folderTasksAdded, localFolder, task);
                }
            }

            return folderTasksAdded;
        }

        private void RemoveTasksFromSecretaryFolders(IFolderMap folderMap, IDictionary<ApiModel.Folder, IList<Guid>> folderTasksRemoved, Guid taskId)
        {
            // After dictating is approved, the follow up and to assist tasks need
            // to be removed from their respective folders (just like they are in the server)
            var followUpFolder = folderMap.GetFoldersForTask(taskId)
                .FirstOrDefault(x => x.FolderType == TalraLioFolderType.FollowUp);
            var toAssistFolder = folderMap.GetFoldersForTask(taskId)
                .FirstOrDefault(x => x.FolderType == TalraLioFolderType.ToAssist);

            AddOrUpdate(folderTasksRemoved, followUpFolder, taskId);
            AddOrUpdate(folderTasksRemoved, toAssistFolder, taskId);
        }

        /// <summary>
        /// Compare the folder we would expect to be this tasks State to the given folder in which the task
        /// was added.  If these folders are the same, return the original folder.  If the folders do not match,
        /// we will return null because we do not want to add the task in an incorrect folder.
        ///
        /// This should only impact older tasks in the Phx VW database that have a State which represents a Job Done
        /// or Review Completed state.  We are using this instead of migrating the tasks from Job Done/Review Completed
        /// to Follow Up/Completed because if the user ever downgraded, the entire system would be more difficult to support.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="task"></param>
        /// <param name="localFolders"></param>
        /// <returns></returns>
        private ApiModel.Folder GetLocalFolder(
            ApiModel.Folder folder,
            ApiModel.Task task,
            IEnumerable<ApiModel.Folder> localFolders)
        {
            // Only the Local folder is mapped to the folder for the task's status; any other
            // folder returns null and the task is not added to it.
            if (folder.Id == PelriRo.Folders.Local)
                return FolderForState(task.Status.Id, localFolders);

            return null;
        }

        /// <summary>
        /// Returns the local folder for a given state
        /// </summary>
        /// <param name="state"></param>
        /// <param name="localFolders"></param>
        /// <returns></returns>
        private ApiModel.Folder FolderForState(Guid state, IEnumerable<ApiModel.Folder> localFolders)
        {
            var folderType = _folderFilterHelper.GetLocalFolderTypeForTaskState(state);
            // Returns null when no local folder has the type for this state.
            return localFolders.FirstOrDefault(x => x.FolderType == folderType);
        }


        private static bool FolderHasChanged(ApiModel.Folder oldFolder, ApiModel.Folder newFolder)
        {
            // A null folder counts as Guid.Empty, so null to null is no change but null to a
            // folder is a change.
            Guid oldId = oldFolder?.Id ?? Guid.Empty;
            Guid newId = newFolder?.Id ?? Guid.Empty;
            return oldId != newId;
        }


        private void AddOrUpdate<T>(IDictionary<ApiModel.Folder, IList<T>> dictionary, ApiModel.Folder folder, T item)
        {
            // In the case that a task moves between two local folders, we want to add the tasks
            // remove the tasks for the old folder, and update the tasks for the new folder.
            // We cound have duplicate instances of <folder,list> if this is the case, but we want
            // to only work with one and have both events handled.  This is why we add all items
            // to the same list for the two different instances of the folder

            if (folder != null)
            {
                //If dictionary already contains the folder, add/update its list.
                if (dictionary.ContainsKey(folder))
                {
                    dictionary[folder].Add(item);
                }
                // Sometimes the folders gooid property will change (because there are two temporary folders e.g "Local" with different ids).
                // If the dictionary doesn't contain the gooid general equality but both folders are the same id
                // add the new items to the existing folder in the list
                else if (dictionary.Keys.Any(x => x.Id == folder.Id))
                {
                    var existingFolder = dictionary.Keys.First(x => x.Id == folder.Id);
                    dictionary[existingFolder].Add(item);
                }
                else
                {
                    //If doesn't contain folder, add a new entry.
                    dictionary.Add(folder, new List<T> { item});
                }
            }
        }

        /// <summary>
        /// A struct, so the result is copied on assignment, but both copies point to the same
        /// dictionaries.
        /// </summary>
        public struct TasksMovedResult
        {
            /// <summary>
            /// Tasks that were added to a folder
            /// </summary>
            public IDictionary<ApiModel.Folder, IList<ApiModel.Task>> FolderTasksAdded;
            /// <summary>
            /// Tasks that were removed from a folder
            /// </summary>
            public IDictionary<ApiModel.Folder, IList<Guid>> FolderTasksRemoved;
        }
    }
}
