/*
 * Notifies about tasks using the user's delivery preference, a folder and a first-notification
 * flag.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Module.TaskList.Helpers.Notifications
{
    public interface IBaseNotifier
    {
        void SendNotification(IList<Task> tasks, UserNotificationPreference userNotificationPreference, Folder folder, bool firstNotification);
    }
}
