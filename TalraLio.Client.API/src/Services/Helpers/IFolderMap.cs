/*
 * Dictionary from folders to task id lists, with local folder and task queries;
 * GetFoldersForTask's includeLocal defaults to false.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Helpers
{
    public interface IFolderMap : IDictionary<Folder, List<Guid>>
    {
        IEnumerable<Folder> LocalFolders();

        IEnumerable<Guid> LocalTasks();
        IEnumerable<Folder> GetFoldersForTask(Guid id, bool includeLocal = false);
    }
}
