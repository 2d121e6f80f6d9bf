/*
 * Builds one FolderObject link for each folder in a task's Folders collection, filling in both the
 * ids and the navigation references.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Data.Model
{
    public static class TaskExtensions
    {
        public static IEnumerable<FolderObject> GetFolderObjects(this Model.Task task)
        {
            // This is a lazy iterator, so nothing runs until the result is enumerated.
            foreach (var folder in task.Folders)
            {
                yield return new FolderObject()
                {
                    Task = task,
                    ObjectId = task.Id,
                    Folder = folder,
                    FolderId = folder.Id
                };
            }
        }
    }
}
