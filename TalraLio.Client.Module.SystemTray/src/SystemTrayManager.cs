/*
 * Feeds folder and task service changes into the tray handler once a user logs in. On
 * LoggedInEvent, raised on a background thread, it shows the icon. Then, unless the user has the
 * VirtualAgent role, it subscribes to the service events and seeds the counts from all folders. A
 * folder counts only if it receives notifications or is a Transcription folder. Each task becomes
 * an entry with a single folder, which the handler merges by task id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.PubSubEvents;
using API = TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Client.Module.SystemTray.Model;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.SystemTray
{
    public class SystemTrayManager : ISystemTrayManager
    {
        private readonly API.ISession _session;
        private readonly ISystemTrayHandler _systemTrayHandler;
        private readonly API.Services.Interfaces.IFolderService _folderService;
        private readonly API.Services.Interfaces.ITaskService _taskService;

        public SystemTrayManager(API.ISession session, ISystemTrayHandler systemTrayHandler, IEventAggregator eventAggregator, IThreadOptionProvider threadOptionProvider)
        {
            _folderService = session.GetService<API.Services.Interfaces.IFolderService>();
            _taskService = session.GetService<API.Services.Interfaces.ITaskService>();
            // Runs on a background thread; the handler marshals its own icon changes to the
            // dispatcher.
            eventAggregator.GetEvent<LoggedInEvent>().Subscribe(OnLogin, threadOptionProvider.Background);
            _session = session;
            _systemTrayHandler = systemTrayHandler;
        }

        private void OnLogin(LoggedInEventArgs args)
        {
            _systemTrayHandler.Initialise();
            // Role is tested as a bit flag. A user with VirtualAgent set, or with no UserInfo,
            // gets a visible icon but no subscriptions and no counts.
            if (_session.SessionInfo.UserInfo != null && (_session.SessionInfo.UserInfo.UserRole &
                UserRole.VirtualAgent) != UserRole.VirtualAgent)
            {
                _folderService.FoldersAdded += FolderServiceOnFolderAdded;
                _folderService.FoldersUpdated += FolderServiceOnFolderUpdated;
                _folderService.FoldersDeleted += FolderServiceOnFolderDeleted;
                _folderService.TasksAddedToFolders += FolderServiceOnTasksAdded;
                _folderService.TasksRemovedFromFolders += FolderServiceOnTasksRemoved;
                _folderService.FolderNotificationUpdated += FolderServiceOnNotificationUpdated;
                _taskService.TasksUpdated += TaskService_TasksUpdated;
                RetrieveFolders();
            }
        }

        private void FolderServiceOnNotificationUpdated(object sender, IList<TalraLio.Client.API.Model.Folder> folder, Guid updateId)
        {
            // Folders with notifications turned off are dropped from the counts; those still on
            // are queried again and merged.
            _systemTrayHandler.RemoveFolders(folder.Where(x=> !x.ReceiveNotifications));

            UpdateSystemTray(folder.Where(x => x.ReceiveNotifications));
        }

        private void RetrieveFolders()
        {
            var folders = _folderService.GetAll();
            if (folders != null)
            {
                UpdateSystemTray(folders.ToList());
            }
        }

        private void TaskService_TasksUpdated(object sender, IList<TalraLio.Client.API.Model.Task> tasks, Guid updateId) => _systemTrayHandler.UpdateTaskPriorities(tasks);

        /// <summary>
        /// Calls the handler once per folder with that folder's removed task ids.
        /// </summary>
        private void FolderServiceOnTasksRemoved(object sender, IDictionary<TalraLio.Client.API.Model.Folder, IList<Guid>> folderTasks, Guid updateid)
        {
            foreach (var folderTask in folderTasks)
            {
                _systemTrayHandler.RemoveTasksFromFolder(folderTask.Key, folderTask.Value);
            }
        }

        private void FolderServiceOnTasksAdded(object sender, IDictionary<TalraLio.Client.API.Model.Folder, IList<TalraLio.Client.API.Model.Task>> foldertasks, Guid updateid)
        {
            var priorityCounts = new List<ITaskPriorities>();
            // Uses the same folder filter as UpdateSystemTray, but adds every task it is given.
            // Only UpdateSystemTray limits itself to pending tasks; TasksUpdated later drops tasks
            // that are no longer pending.
            foreach (
                var foldertask in
                    foldertasks.Where(x => x.Key.ReceiveNotifications || x.Key.FolderType == TalraLioFolderType.Transcription))
            {
                priorityCounts.AddRange(foldertask
                    .Value
                    .Select(task =>
                        new TaskPriorities(task.Id, task.Priority,
                        new List<TalraLio.Client.API.Model.Folder> { foldertask.Key })));
            }
            _systemTrayHandler.AddTaskPriorities(priorityCounts);
        }

        /// <summary>
        /// Only ids arrive here, so the handler strips them from every entry.
        /// </summary>
        private void FolderServiceOnFolderDeleted(object sender, IList<Guid> folders, Guid updateid) => _systemTrayHandler.RemoveFolderCount(folders);

        private void FolderServiceOnFolderUpdated(object sender, IList<TalraLio.Client.API.Model.Folder> folders, Guid updateid) => UpdateSystemTray(folders);

        private void FolderServiceOnFolderAdded(object sender, IList<TalraLio.Client.API.Model.Folder> folders, Guid updateid) => UpdateSystemTray(folders);

        private void UpdateSystemTray(IEnumerable<TalraLio.Client.API.Model.Folder> folders)
        {
            var priorityCounts = new List<ITaskPriorities>();
            foreach (var folder in folders.Where(x => x.ReceiveNotifications || x.FolderType == TalraLioFolderType.Transcription))
            {
                // One service call per qualifying folder, limited to Pending tasks.
                var taskInfos = _taskService.GetTasksInFolderByState(folder.Id, PelriRo.DictationState.Pending);
                priorityCounts.AddRange(taskInfos.Select(task => new TaskPriorities(task.Id, task.Priority, new List<TalraLio.Client.API.Model.Folder> {folder})));
            }
            _systemTrayHandler.AddTaskPriorities(priorityCounts);
        }
    }
}
