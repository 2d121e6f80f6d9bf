using System.Collections.Generic;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.TaskList.Constants;
using Folder = TalraLio.Client.API.Model.Folder;

namespace TalraLio.Client.Module.TaskList.Helpers.Notifications
{
    /// <summary>
    /// Handles notifications for tasks added.
    /// </summary>
    public class TasksAddedNotifier : BaseNotifier, INotifyClient
    {
        private UserNotificationPreference _notificationPreference;

        /// <summary>
        /// Initializes a new instance of the <see cref="TasksAddedNotifier"/> class.
        /// </summary>
        /// <param name="session">The session to be used by the notifier</param>
        /// <param name="taskNotificationDispatcher">The task notification dispatcher.</param>
        public TasksAddedNotifier(ISession session, ITaskNotificationDispatcher taskNotificationDispatcher) : base(session, taskNotificationDispatcher)
        {
        }

        /// <summary>
        /// Notifies the specified tasks.
        /// </summary>
        /// <param name="tasks">The tasks.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="firstNotification">if set to <c>true</c> [first notification].</param>
        public void Notify(IList<Task> tasks, Folder folder, bool firstNotification)
        {
            // The stored int is cast straight to the enum, so a missing setting of 0 becomes
            // whichever preference has value 0.
            _notificationPreference = (UserNotificationPreference)UserSettingsService.GetLocalSetting<int>(UserSettingKeys.NotificationType);
            SendNotification(tasks, _notificationPreference, folder, firstNotification);
        }
    }
}
