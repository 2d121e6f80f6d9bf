/*
 * Extends the generic folder worker with per-folder counts, a folder map built from a set of task
 * Guids, and writes of notification settings and expanded state, matching the IFolderService
 * members of the same names.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    internal interface IFolderWorker : IWorkerBase<Data.Model.Folder, Model.Folder>
    {
        FolderCounts GetFolderCounts(Guid folderGuid);

        IFolderMap GetFolderMap(IEnumerable<Guid> relevantTasks);

        FolderCount GetMainCount(Guid folderGuid);

        void UpdateFolderNotificationSettings(Model.Folder folder);

        void UpdateExpandedState(IList<Model.Folder> foldersToUpdate);
    }
}
