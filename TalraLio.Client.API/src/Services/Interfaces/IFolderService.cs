/*
 * Declares the client-side folder contract: lookups of folders and their counts by Guid, the
 * folders a task belongs to, and writes for notification settings and expanded state. Six events
 * announce folders added, updated or deleted, tasks moved into or out of folders, and notification
 * changes.
 */
using System;
using System.Collections.Generic;

using TalraLio.Client.API.Model;
using TalraLio.NetCommon;

namespace TalraLio.Client.API.Services.Interfaces
{
    public interface IFolderService : IClientService
    {
        event FoldersAddedHandler FoldersAdded;

        event FoldersUpdatedHandler FoldersUpdated;

        event FoldersDeletedHandler FoldersDeleted;

        /// <summary>
        /// Handlers get a dictionary from each folder to the task objects added to it, plus an
        /// update Guid.
        /// </summary>
        event TasksAddedToFoldersHandler TasksAddedToFolders;

        event TasksRemovedFromFoldersHandler TasksRemovedFromFolders;

        event FolderNotificationUpdatedHandler FolderNotificationUpdated;
        
        Folder GetById(Guid folderGuid);

        FolderCounts GetFolderCounts(Guid folderGuid);

        void UpdateFolderNotificationSettings(Folder folder);
        
        ICollection<Folder> GetAll();

        FolderCount GetMainCount(Guid folderGuid);

        void UpdateExpandedState(IList<Folder> foldersToUpdate);
        
        /// <summary>
        /// includeLocal defaults to false when the caller omits it.
        /// </summary>
        IEnumerable<Folder> GetFoldersForTask(Guid taskId, bool includeLocal = false);

        /// <summary>
        /// Maps a task state identifier to a TalraLioFolderType.
        /// </summary>
        TalraLioFolderType GetLocalFolderTypeForTaskState(Guid state);
    }
}
