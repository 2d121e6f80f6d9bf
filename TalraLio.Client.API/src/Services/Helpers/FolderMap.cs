/*
 * Maps each folder to the Guids of its tasks and answers three lookups: folders directly under the
 * local folder, tasks in the local folder itself, and folders holding a given task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Model;
using TalraLio.NetCommon;
using TalraLio.Client.API.Extensions;

namespace TalraLio.Client.API.Services.Helpers
{
    public class FolderMap: Dictionary<Folder, List<Guid>>, IFolderMap
    {
        public FolderMap() { }

        /// <summary>
        /// Stores the caller's lists by reference, so later changes to them show up in this map.
        /// </summary>
        public FolderMap(IDictionary<Folder, List<Guid>> dictionary)
        {
            foreach (var pair in dictionary)
            {
                this.Add(pair.Key, pair.Value);
            }
        }

        public IEnumerable<Folder> LocalFolders()
        {
            return this.Where(x => x.Key.ParentId == PelriRo.Folders.Local).Select(x => x.Key);
        }

        public IEnumerable<Guid> LocalTasks()
        {
            List<Guid> localTasks = new List<Guid>();
            this.Where(x => x.Key.Id == PelriRo.Folders.Local).ForEach(
                x => localTasks.AddRange(x.Value));
            return localTasks;
        }

        public IEnumerable<Folder> GetFoldersForTask(Guid id, bool includeLocal = false)
        {
            // Skips the local folder itself unless includeLocal is true, then keeps folders whose
            // list contains id.
            return this.Where(x => includeLocal || x.Key.Id != PelriRo.Folders.Local ).Where(x => x.Value.Any(t => t == id)).Select(x => x.Key);
        }
    }
}
