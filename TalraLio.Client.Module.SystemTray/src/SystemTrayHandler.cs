/*
 * Keeps an in-memory list of pending-task entries, each a task with its priority and the folders
 * it sits in, and shows them in the tray tooltip as one count line per priority. The constructor
 * sets up the icon hidden with its menu and subscribes to shutdown, and Initialise shows it. Each
 * add or remove method changes the list, then calls UpdateNotifyIcon to rebuild the tooltip. All
 * icon access is marshalled through the application dispatcher. A double-click picks a folder from
 * the list, publishes it, then brings the main shell forward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Common.Infrastructure.Exceptions;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Common.Infrastructure.Presentation;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Client.Module.SystemTray.Helpers;
using TalraLio.Client.Module.SystemTray.Model;
using TalraLio.NetCommon;
using TalraLio.Now.Infrastructure.Events;

namespace TalraLio.Client.Module.SystemTray
{
    public class SystemTrayHandler : ISystemTrayHandler
    {
        private readonly INotifyIconWrapper _notifyIcon;
        private readonly IEventAggregator _eventAggregator;
        private readonly IApplicationDispatcherWrapper _applicationDispatcherWrapper;
        private readonly ISettingsGlobalInteractionViewModel _settingsGlobalInteractionViewModel;

        /// <summary>
        /// AddTaskPriorities merges entries by TaskId, so this list holds one entry per task id. An
        /// entry is dropped when its folder list becomes empty or its task stops being pending.
        /// </summary>
        private readonly List<ITaskPriorities> _priorityCount = new List<ITaskPriorities>();

        public SystemTrayHandler(INotifyIconWrapper notifyIcon,
                                 IEventAggregator eventAggregator,
                                 IApplicationDispatcherWrapper applicationDispatcherWrapper,
                                 ISettingsGlobalInteractionViewModel settingsGlobalInteractionViewModel)
        {
            _eventAggregator = eventAggregator;
            // On shutdown the icon is hidden through the dispatcher.
            _eventAggregator.GetEvent<ShutdownEvent>().Subscribe(OnApplicationShutdown);
            _applicationDispatcherWrapper = applicationDispatcherWrapper;
            _settingsGlobalInteractionViewModel = settingsGlobalInteractionViewModel;

            _notifyIcon = notifyIcon;

            // The icon starts hidden until Initialise; the menu shows Audio Preferences, Settings
            // and Toggle Assistant in that order.
            _applicationDispatcherWrapper.Invoke(() =>
            {
                 _notifyIcon.Icon = Properties.Resources.TalraLioIcon;
                 _notifyIcon.Visible = false;
                 _notifyIcon.DoubleClick += NotifyIconHandlerDoubleClick;
                _notifyIcon.AddMenuItem(Properties.Resources.AudioPreferences, OnAudioPreferences);
                _notifyIcon.AddMenuItem(Properties.Resources.Settings, OnSettings);
                _notifyIcon.AddMenuItem(Properties.Resources.ToggleAssistant, OnToggleAssistant);
            });
        }

        public void Initialise()
        {
            // Visible is read off the dispatcher; once the icon is shown, further calls do
            // nothing.
            if (!_notifyIcon.Visible)
            {
                _applicationDispatcherWrapper.Invoke(() => _notifyIcon.Visible = true);
            }
        }

        private void OnApplicationShutdown(ShutdownEventArgs args)
        {
            _applicationDispatcherWrapper.Invoke(() =>
            {
                _notifyIcon.Visible = false;
            });
        }

        private void NotifyIconHandlerDoubleClick(object sender, EventArgs e)
        {
            // If any entry is in the WIP folder, that folder wins. Otherwise the folder whose name
            // sorts first across all entries is chosen, so folders "Beta" and "Alpha" publish
            // Alpha's Id. The shell is activated even when the list is empty.
            if (_priorityCount.Count > 0)
            {
                if (_priorityCount.FirstOrDefault(x => x.Folders.Any(y => y.Id == WellKnownGuids.WipFolder)) != null)
                {
                    var eventAggregator = _eventAggregator.GetEvent<FolderSelectEvent>();
                    eventAggregator.Publish(WellKnownGuids.WipFolder);
                }
                else
                {
                    var folders = _priorityCount.SelectMany(x => x.Folders).ToList();
                    if (folders.Any())
                    {
                        var folderToSelect = folders.OrderBy(y => y.Name).First();
                        var eventAggregator = _eventAggregator.GetEvent<FolderSelectEvent>();
                        eventAggregator.Publish(folderToSelect.Id);
                    }
                }
            }
            _eventAggregator.GetEvent<ActivateMainShellEvent>().Publish(new ActivateMainShellEventArgs());
        }

        private void OnAudioPreferences(object sender, EventArgs e) => _eventAggregator.GetEvent<AudioPreferencesEvent>().Publish(true);

        private void OnSettings(object sender, EventArgs e) => _settingsGlobalInteractionViewModel.OpenSettingsCommand.Execute(null);

		/// <summary>
		/// Always publishes Normal, whatever the window's current state.
		/// </summary>
		private void OnToggleAssistant(object sender, EventArgs e) => _eventAggregator.GetEvent<WindowStateChangedEvent>().Publish(WindowState.Normal);

        public void UpdateTaskPriorities(IList<TalraLio.Client.API.Model.Task> tasks)
        {
            foreach (var task in tasks)
            {
                var priorityCount = _priorityCount.FirstOrDefault(x => x.TaskId == task.Id);
                // Only tracked tasks whose status is no longer Pending are dropped; untracked
                // tasks are ignored.
                if (priorityCount != null && task.Status.Id != PelriRo.DictationState.Pending)
                {
                    _priorityCount.Remove(priorityCount);
                }
            }
            UpdateNotifyIcon();
        }

        public void RemoveFolders(IEnumerable<Folder> folders)
        {
            foreach (var folder in folders)
            {
                // Works on a snapshot so entries can be removed from _priorityCount inside the
                // inner loop without breaking its enumeration.
                var priorityCounts = _priorityCount.ToList();
                foreach (var priorityCount in priorityCounts)
                {
                    // When the folder is not in the entry, FirstOrDefault gives null and nothing
                    // is removed.
                    priorityCount.Folders.Remove(priorityCount.Folders
                        .FirstOrDefault(x => x.Id == folder.Id));

                    if (!priorityCount.Folders.Any())
                    {
                        _priorityCount.Remove(priorityCount);
                    }
                }
            }
            UpdateNotifyIcon();
        }

        public void AddTaskPriorities(IEnumerable<ITaskPriorities> priorityCounts)
        {
            foreach (var priorityCount in priorityCounts)
            {
                var taskPriorities = _priorityCount.FirstOrDefault(x => x.TaskId == priorityCount.TaskId);
                if (taskPriorities != null)
                {
                    // A task already tracked gains only the folders FolderComparer does not
                    // consider equal to ones it already has, so a task reported twice for the same
                    // folder keeps one copy.
                    taskPriorities.Folders = taskPriorities.Folders.Union(priorityCount.Folders, new FolderComparer()).ToList();
                }
                else
                {
                    _priorityCount.Add(priorityCount);
                }
            }
            UpdateNotifyIcon();
        }

        public void RemoveTasksFromFolder(Folder folder, IList<Guid> taskIds)
        {
            foreach (var taskId in taskIds)
            {
                var taskPriorities = _priorityCount.FirstOrDefault(x => x.TaskId == taskId);
                if (taskPriorities != null)
                {
                    // For the Local folder, the first of the task's folders whose ParentId is the
                    // Local folder is removed, rather than a folder with the Local Id itself.
                    if (folder.Id.Equals(PelriRo.Folders.Local))
                    {
                        taskPriorities.Folders
                                        .Remove(taskPriorities.Folders
                                                                .FirstOrDefault(x => x.ParentId == folder.Id));
                    }
                    else
                    {

                        taskPriorities.Folders
                                        .Remove(taskPriorities.Folders
                                                                .FirstOrDefault(x => x.Id == folder.Id));
                    }

                    if (!taskPriorities.Folders.Any())
                    {
                        _priorityCount.Remove(taskPriorities);
                    }
                }
            }
            UpdateNotifyIcon();
        }

        public void RemoveFolderCount(IEnumerable<Guid> folderIds)
        {
            // Removals are collected and applied afterwards because List.ForEach does not allow
            // the list to change during iteration. An entry may be collected more than once, and
            // the repeat Remove has no effect.
            var removeTasks = new List<ITaskPriorities>();
            foreach (var folderId in folderIds)
            {
                _priorityCount.ForEach(x =>
                {
                    x.Folders.Remove(x.Folders.FirstOrDefault(y => y.Id == folderId));
                    if (!x.Folders.Any())
                    {
                        removeTasks.Add(x);
                    }
                });
            }

            foreach(var removeTask in removeTasks)
            {
                _priorityCount.Remove(removeTask);
            }

            UpdateNotifyIcon();
        }

        /// <summary>
        /// GetNotifyIconText runs inside the dispatched lambda, so the list is read on the
        /// dispatcher thread.
        /// </summary>
        private void UpdateNotifyIcon() =>
            _applicationDispatcherWrapper.Invoke(() => _notifyIcon.Text = GetNotifyIconText());

        private string GetNotifyIconText()
        {
            // Lines are grouped by priority Id and written from the highest Order down, each
            // filled from the NumberOfPriorities format with the count, the priority name and Task
            // or Tasks.
            var priorities = _priorityCount.GroupBy(x => x.Priority.Id);
            var notifyIconMaximumText = new System.Text.StringBuilder();
            foreach (var priority in priorities.OrderByDescending(x => x.First().Priority.Order))
            {
                var notifyIconText = String.Format(Properties.Resources.NumberOfPriorities,
                        priority.Count(), priority.First().Priority.DisplayName, priority.Count() > 1 ? Properties.Resources.Tasks : Properties.Resources.Task);
                // The limit is 127 minus the newline that AppendLine adds, which is 125 with a
                // two-character newline. At 100 characters so far, a 30-character line gives 130,
                // which is at least 125, so the loop stops and that priority and all lower ones
                // are left out.
                int maxNotifyTextLength = MaxNotifyIconTextLength - System.Environment.NewLine.Length;
                if (notifyIconText.Length + notifyIconMaximumText.Length >= maxNotifyTextLength)
                {
                    break;
                }
                notifyIconMaximumText.AppendLine(notifyIconText);
            }
            if (notifyIconMaximumText.Length > MaxNotifyIconTextLength)
            {
                throw new UIFormatException(
                    $"The notify icon text would be larger than {MaxNotifyIconTextLength} after this operation.");
            }
            // Keeps the trailing newline; an empty list gives an empty tooltip.
            return notifyIconMaximumText.ToString();
        }

        /// <summary>
        /// Matches the longest text NotifyIconWrapper.Text accepts.
        /// </summary>
        private const int MaxNotifyIconTextLength = 127;
    }
}
