/*
 * Declares the tray handler's operations: an initialise step, then updates that add or refresh
 * task priorities and remove folders, folder counts, or tasks from one folder. Task is aliased to
 * the API model type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalraLio.Client.API.Model;
using TalraLio.Client.Module.SystemTray.Model;
using Task = TalraLio.Client.API.Model.Task;

namespace TalraLio.Client.Module.SystemTray
{
    public interface ISystemTrayHandler
    {
        void Initialise();
        void UpdateTaskPriorities(IList<Task> tasks);
        void RemoveFolders(IEnumerable<Folder> folders);
        void AddTaskPriorities(IEnumerable<ITaskPriorities> priorities);
        void RemoveFolderCount(IEnumerable<Guid> folderId);
        void RemoveTasksFromFolder(Folder folder, IList<Guid> tasks);
    }
}
