/*
 * Routes notifications about a batch of tasks to desktop or toast dispatcher calls, chosen by the
 * user's notification preference. A lazily loaded priority list follows the priority service's
 * add, delete and update events. In mixed mode it splits later batches by comparing each task's
 * priority order with a priority picked from local settings. Subclasses can change that setting
 * key and override both dispatch methods. Batches larger than three tasks become one bundled
 * notification, and smaller ones become one notification per task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Module.TaskList.Constants;
using Folder = TalraLio.Client.API.Model.Folder;

namespace TalraLio.Client.Module.TaskList.Helpers.Notifications
{
    /// <summary>
    /// Handles and toggles between notifications.
    /// </summary>
    public class BaseNotifier : IBaseNotifier
    {            
        /// <summary>
        /// Stays null until Priorities is first read, and stays null if the service returns null,
        /// so the next read tries again.
        /// </summary>
        private IList<Priority> _priorities;
        private readonly IPriorityService _priorityService;
        /// <summary>
        /// Protected so subclasses such as TasksAddedNotifier can read settings like the
        /// notification type.
        /// </summary>
        protected readonly IUserSettingsService UserSettingsService;
        internal readonly ITaskNotificationDispatcher _taskNotificationDispatcher;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseNotifier"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskNotificationDispatcher">The task notification dispatcher.</param>
        public BaseNotifier(ISession session, ITaskNotificationDispatcher taskNotificationDispatcher)
        {
            UserSettingsService = session.GetService<IUserSettingsService>();
            _taskNotificationDispatcher = taskNotificationDispatcher;
            _priorityService = session.GetService<IPriorityService>();
            // Each handler reads Priorities, which loads the list on first use, and returns
            // without change if it is still null.
            _priorityService.PrioritiesAdded += PriorityService_PrioritiesAdded;
            _priorityService.PrioritiesDeleted += PriorityService_PrioritiesDeleted;
            _priorityService.PrioritiesUpdated += PriorityService_PrioritiesUpdated;
        }

        /// <summary>
        /// Gets the priorities.
        /// </summary>
        /// <value>
        /// The priorities.
        /// </value>
        internal IList<Priority> Priorities
        {
            get
            {
                if (_priorities == null)
                {
                    // ToList produces a List<Priority>, which the add handler casts to when it
                    // appends.
                    var priorities = _priorityService.GetAll();
                    if (priorities != null)
                    {
                        _priorities = priorities.ToList();
                    }
                }
                return _priorities;
            }
        }

        /// <summary>
        /// Handles the PrioritiesUpdated event of the PriorityService control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="priorities">The priorities.</param>
        private void PriorityService_PrioritiesUpdated(object sender, IList<Priority> priorities)
        {
            if (Priorities == null)
            {
                return;
            }
            foreach (var priority in priorities)
            {
                // When no cached priority has the id, FirstOrDefault gives null and IndexOf then
                // returns -1 unless the list holds a null entry, so unmatched priorities are not
                // inserted.
                var i = Priorities.IndexOf(Priorities.FirstOrDefault(x => x.Id == priority.Id));
                if (i >= 0)
                {
                    // Replaces the entry in place and keeps its position in the list.
                    Priorities[i] = priority;
                }
            }
        }

        /// <summary>
        /// Handles the PrioritiesDeleted event of the PriorityService control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="priorities">The priorities.</param>
        private void PriorityService_PrioritiesDeleted(object sender, IList<Guid> priorities)
        {
            if (Priorities == null)
            {
                return;
            }
            // Materialized first, because removing items while enumerating the lazy Where query
            // would change the list being iterated.
            var p = Priorities.Where(x => priorities.Contains(x.Id)).ToList();
            foreach (var old in p)
            {
                Priorities.Remove(old);
            }
        }

        /// <summary>
        /// Handles the PrioritiesAdded event of the PriorityService control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="priorities">The priorities.</param>
        private void PriorityService_PrioritiesAdded(object sender, IList<Priority> priorities)
        {
            // Appends without checking ids, so a priority reported twice appears twice.
            if (Priorities == null)
            {
                return;
            }
            ((List<Priority>)Priorities).AddRange(priorities);
        }

        /// <summary>
        /// Subclasses override this to read their own priority key.
        /// </summary>
        protected virtual string PrioritySettingKey => UserSettingKeys.NotificationPriority;

        private Priority GetMixedModePriority()
        {
            // The setting holds a priority id as a string; when it is null or empty, the priority
            // marked IsDefault is used instead.
            var priorityId = UserSettingsService.GetLocalSetting<string>(PrioritySettingKey);
            if (Priorities != null)
            {
                if (!string.IsNullOrEmpty(priorityId))
                {
                    // new Guid throws FormatException when the stored string is not a Guid.
                    var selectedPriority = new Guid(priorityId);
                    // Returns null when the stored id matches no cached priority, and mixed mode
                    // then sends nothing for later batches.
                    return Priorities.FirstOrDefault(x => x.Id == selectedPriority);
                }
                return Priorities.FirstOrDefault(x => x.IsDefault);
            }
            return null;
        }

        /// <summary>
        /// Sends the notification.
        /// </summary>
        /// <param name="tasks">The tasks.</param>
        /// <param name="notificationPreference">The notification preference.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="firstNotification">if set to <c>true</c> [first notification].</param>
        public void SendNotification(IList<Task> tasks, UserNotificationPreference notificationPreference,
            Folder folder, bool firstNotification)
        {
            switch (notificationPreference)
            {
                case UserNotificationPreference.DesktopOnly:
                    DispatchDesktopNotifications(tasks, firstNotification, folder);
                    break;
                case UserNotificationPreference.Mixed:
                    // In mixed mode the first notification always goes as toast.
                    if (firstNotification)
                    {
                        DispatchTaskNotifications(tasks, true, folder);
                    }
                    else
                    {
                        var selectedPriority = GetMixedModePriority();
                        if (selectedPriority != null)
                        {
                            // Tasks at or above the selected order go to desktop and the rest go
                            // to toast. For example, with selected order 2, tasks of order 2 and 3
                            // go to desktop and order 1 goes to toast.
                            DispatchDesktopNotifications(tasks.Where(x => x.Priority.Order >= selectedPriority.Order).ToList(), false,
                                folder);
                            DispatchTaskNotifications(tasks.Where(x => x.Priority.Order < selectedPriority.Order).ToList(), false, folder);
                        }
                    }
                    break;
                case UserNotificationPreference.ToastOnly:
                    DispatchTaskNotifications(tasks, firstNotification, folder);
                    break;
                // Any other preference value sends nothing.
                default:
                    break;
            }
        }

        protected virtual void DispatchDesktopNotifications(IList<Task> tasks, bool firstNotification, Folder folder)
        {
            if (firstNotification)
            {
                // A first notification always sends one bundled desktop notification carrying only
                // the task count.
                _taskNotificationDispatcher.DispatchBundledDesktopNotification(tasks.Count, folder, true);
            }
            else
            {
                // Four or more tasks collapse into one bundle, while three tasks give three single
                // notifications; an empty list sends nothing.
                if (tasks.Count > 3)
                {
                    _taskNotificationDispatcher.DispatchBundledDesktopNotification(tasks.Count, folder, false);
                }
                else
                {
                    foreach (Task t in tasks)
                    {
                        _taskNotificationDispatcher.DispatchTaskDesktopNotification(t);
                    }
                }
            }
        }
        
        protected virtual void DispatchTaskNotifications(IList<Task> tasks, bool firstNotification, Folder folder)
        {
            if (firstNotification)
            {
                // The first toast uses the login bundle, which carries only the count.
                _taskNotificationDispatcher.DispatchBundledLoginToastNotification(tasks.Count, folder);
            }
            else
            {
                if (tasks.Count > 3)
                {
                    // Unlike the desktop bundle, the folder toast bundle receives the task list
                    // itself.
                    _taskNotificationDispatcher.DispatchBundledFolderToastNotification(tasks, folder);
                }
                else
                {
                    foreach (Task t in tasks)
                    {
                        _taskNotificationDispatcher.DispatchNewTaskToastNotification(t);
                    }
                }
            }
        }
    }
}
