/*
 * Chooses which folders' tasks should raise notifications and assigns each task to a single
 * folder, so a task held in several folders is reported once. Outbox and BackupOutbox folders
 * always qualify; any other folder qualifies only if it is visible, has notifications on, and the
 * user holds the subscription right.
 */
using TalraLio.Client.API.Model;
using DevExpress.Mvvm.Native;
using TalraLio.NetCommon;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public class FolderNotificationFilter : IFolderNotificationFilter
    {
        private readonly IFolderRightsManager _folderRightsManager;

        public FolderNotificationFilter(IFolderRightsManager folderRightsManager)
        {
            _folderRightsManager = folderRightsManager;
        }

        public IDictionary<Folder, IList<Task>> FilterFolderNotifications(IDictionary<Folder, IList<Task>> folderTasks)
        {
            bool canSubscribe = _folderRightsManager.CanSubscribeToNotifications;

            // Tasks from qualifying folders are grouped by Id. Each group element is the first
            // folder of all folderTasks, ordered by name and then with Outbox folders first, whose
            // list contains that task. For example, a task in both Outbox and a subscribed folder
            // gives a group of two entries, and both entries are the Outbox folder.
            var foldersGroupedById = folderTasks.Where(folder => folder.Key.FolderType == TalraLioFolderType.Outbox || folder.Key.FolderType == TalraLioFolderType.BackupOutbox || ((folder.Key.ReceiveNotifications && folder.Key.Visible) && canSubscribe)).SelectMany(x => x.Value).GroupBy(y => y.Id, y => folderTasks.OrderBy(folder => folder.Key.Name).OrderBy(thenBy => thenBy.Key.FolderType == TalraLioFolderType.Outbox, ListSortDirection.Descending).FirstOrDefault(x => x.Value.Contains(y)).Key).ToList();

            Dictionary<Folder, IList<Task>> filteredNotifications = new Dictionary<Folder, IList<Task>>();

            foreach (var task in foldersGroupedById)
            {
                // Both branches take the group's first folder and add the task to it once, so
                // copies of a task across folders collapse into one entry.
                if (task.Count() == 1)
                {
                    Folder folder = task.FirstOrDefault();
                    if (folder != null)
                    {
                        if (filteredNotifications.ContainsKey(folder))
                        {
                            // The folder is a key of folderTasks, so the indexer finds it; the
                            // stored task is the first one in that folder with the group's Id.
                            filteredNotifications[folder].Add(folderTasks[folder].FirstOrDefault(x => x.Id == task.Key));
                        }
                        else
                        {
                            filteredNotifications.Add(folder, new List<Task> { folderTasks[folder].FirstOrDefault(x => x.Id == task.Key) });
                        }
                    }
                }
                else
                {
                    Folder folder = task.FirstOrDefault();
                    if (folder != null)
                    {
                        if (filteredNotifications.ContainsKey(folder))
                        {
                            filteredNotifications[folder].Add(folderTasks[folder].FirstOrDefault(x => x.Id == task.Key));
                        }
                        else
                        {
                            filteredNotifications.Add(folder, new List<Task> { folderTasks[folder].FirstOrDefault(x => x.Id == task.Key) });
                        }
                    }
                }
            }
            

            return filteredNotifications;
        }
    }
}
