using System.Collections.Generic;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    /// <summary>
    /// Abstraction around notification filter.
    /// </summary>
    public interface IFolderNotificationFilter
    {
        /// <summary>
        /// Filters notification folders.
        /// </summary>
        /// <param name="folderTasks">The folder tasks.</param>
        /// <returns></returns>
        IDictionary<Folder, IList<Task>> FilterFolderNotifications(IDictionary<Folder, IList<Task>> folderTasks);
    }
}
