using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Data.Repositories;

namespace TalraLio.Client.API.Data.Model
{
    /// <summary>
    /// Extensions for a collection containing <see cref="IModel"/> instances.
    /// </summary>
    public static class DataModelCollectionExtensions
    {
        /// <summary>
        /// Updates the collection of models to the specified database.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="modelCollection">The source collection.</param>
        /// <param name="uow">The unit of work.</param>
        public static void Update<T>(this IReadOnlyCollection<T> modelCollection, IUnitOfWork uow)
            where T : class, IModel
        {
            // Null or empty collections return early, so no repository is requested for them.
            if (modelCollection == null || modelCollection.Count == 0)
            {
                return;
            }

            uow.GetRepository<T>().UpdateModels(modelCollection);
        }

        /// <summary>
        /// Updates the collection of folder objects to the specified database.
        /// </summary>
        /// <param name="folderObjects">The folder objects.</param>
        /// <param name="uow">The unit of work.</param>
        public static void Update(this IReadOnlyCollection<FolderObject> folderObjects, IUnitOfWork uow)
        {
            // This overload replaces the generic Update for folder objects: it only deletes,
            // removing links flagged Deleted and links whose task is no longer in the folder.
            if (folderObjects == null || !folderObjects.Any())
            {
                return;
            }

            var folderRepository = uow.GetRepository<Folder>();
            var folderObjectRepository = uow.GetRepository<FolderObject>();

            var @delete = folderObjects.Where(x => x.Deleted).ToList();
            var @add = folderObjects.Where(x => !x.Deleted).ToList();

            // Only folders of links that are not deleted are looked up, because only those links
            // need their task checked.
            var folders = @add.Select(f => f.FolderId).Distinct().ToList();

            // The query is deferred and runs again inside the loop for each folder group, through
            // SingleOrDefault.
            var folderTasks = folderRepository.GetAll()
                .Where(x => folders.Contains(
                    x.Id))
                .Select(x => new { FolderId = x.Id, TaskGuids = x.Tasks.Select(t => t.Id) });

            foreach (var folderObjectGroup in @add.GroupBy(x => x.FolderId))
            {
                // When the folder is not found, folderTasksItem is null and the group's links are
                // kept, not deleted.
                var folderTasksItem = folderTasks.SingleOrDefault(x => x.FolderId == folderObjectGroup.Key);

                foreach (var folderObject in folderObjectGroup)
                {
                    // A link is removed when its ObjectId is not among the Ids of the folder's
                    // tasks.
                    if (folderTasksItem != null && !folderTasksItem.TaskGuids.Contains(folderObject.ObjectId))
                    {
                        @delete.Add(folderObject);
                    }
                }
            }

            // The repository is called only when there is something to delete.
            if (@delete.Any())
            {
                folderObjectRepository.DeleteModels(@delete);
            }
        }
    }
}
