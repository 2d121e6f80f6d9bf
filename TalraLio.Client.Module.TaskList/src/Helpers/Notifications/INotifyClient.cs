using System.Collections.Generic;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Module.TaskList.Helpers.Notifications
{
    /// <summary>
    /// Performs one kind of notification for a group of tasks.
    /// </summary>
    public interface INotifyClient
    {
        /// <summary>
        /// This delegate will be the function that does the actual notification.
        /// Implementing classes can do whatever they wish inside the method
        /// </summary>
        /// <param name="tasks">The list of tasks we wish to notify people about</param>
        /// <param name="folder">The folder to navigate to when the notification is clicked by the user</param>
        /// <param name="firstNotification">A flag to say whether its a login notification</param>
        void Notify(IList<Task> tasks, Folder folder, bool firstNotification);
    }

    /// <summary>
    /// All the notification types that are currently possible
    /// </summary>
    public enum Notifier
    {
        /// <summary>
        /// Keys of the notifier dictionary; each value needs a matching registered client.
        /// </summary>
        TaskAdded,
        TaskEscalated
    }
}
