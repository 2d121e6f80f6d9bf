/*
 * Turns folder-object link rows into API models that pair a mapped folder with a mapped task. One
 * read through a unit of work loads the referenced folders, the referenced tasks and the children
 * of the Local folder, and the folder and task workers convert each set. A link is dropped when
 * its folder or task is not found. A link to the Local folder itself is redirected to the Local
 * child whose folder type matches the task's status.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.NetCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using IFolderObjectModel = TalraLio.Client.API.Model.FolderObject;
using IFolderModel = TalraLio.Client.API.Model.Folder;
using ITaskModel = TalraLio.Client.API.Model.Task;
using IFolderObjectRow = TalraLio.Client.API.Data.Model.FolderObject;
using IFolderRow = TalraLio.Client.API.Data.Model.Folder;
using ITaskRow = TalraLio.Client.API.Data.Model.Task;


namespace TalraLio.Client.API.Services.Workers
{
    internal class FolderObjectWorker : WorkerBase<IFolderObjectRow, IFolderObjectModel>, IFolderObjectWorker
    {
        #region Member Variables

        private readonly IFolderFilterHelper _folderFilterHelper;
        private readonly IFolderWorker _folderWorker;
        private readonly ITaskWorker _taskWorker;

        #endregion

        #region Constructor

        public FolderObjectWorker(IUnitOfWorkProvider uowProvider, IConverterProvider converterProvider, IWorkerFactory workerFactory, IFolderFilterHelper folderFilterHelper)
            : base(uowProvider, converterProvider)
        {
            _folderFilterHelper = folderFilterHelper;
            // Both workers come from the factory once and are reused on every call.
            _folderWorker = workerFactory.CreateWorker<IFolderWorker>();
            _taskWorker = workerFactory.CreateWorker<ITaskWorker>();
        }

        #endregion



        public IList<IFolderObjectModel> GetObjectsAdded(IList<IFolderObjectRow> folderObjects)
        {
            var result = new List<IFolderObjectModel> { };

            // Null or empty input returns an empty list without opening a unit of work.
            if ((folderObjects != null) && folderObjects.Any())
            {
                // The ids are de-duplicated only to narrow the Contains filters; duplicate links
                // in the input still each yield their own result entry.
                var rawFolders = folderObjects.Select(x => x.FolderId).Distinct().ToList();
                var rawObjects = folderObjects.Select(x => x.ObjectId).Distinct().ToList();

                using (var uow = GetUnitOfWork(false, false))
                {
                    var folders = uow.GetRepository<IFolderRow>();
                    var tasks = uow.GetRepository<ITaskRow>();
                    // These children of Local are the only possible targets when a link points at
                    // Local.
                    var allFolders = folders.GetAll().Where(x => x.ParentId == PelriRo.Folders.Local);
                    var allTasks = tasks.GetAll();
                    var mappedFolders = _folderWorker.GetApiModels(folders.GetAll().Where(f => rawFolders.Contains(f.Id)));
                    var localFolders = _folderWorker.GetApiModels(allFolders);
                    var mappedTasks = _taskWorker.GetApiModels(allTasks.Where(t => rawObjects.Contains(t.Id)));

                    // ToDictionary throws ArgumentException if two mapped models share an Id.
                    var dicFolders = mappedFolders.ToDictionary(x => x.Id, x => x);
                    var dicTasks = mappedTasks.ToDictionary(x => x.Id, x => x);

                    foreach (var folderObject in folderObjects)
                    {
                        // A link whose folder or task was not loaded is skipped with no error.
                        if (dicFolders.ContainsKey(folderObject.FolderId) && dicTasks.ContainsKey(folderObject.ObjectId))
                        {
                            var folder = dicFolders[folderObject.FolderId];
                            var task = dicTasks[folderObject.ObjectId];

                            if (folder.Id != PelriRo.Folders.Local)
                            {
                                result.Add(new IFolderObjectModel { Folder = folder, Task = task });
                            }
                            else
                            {
                                // SingleOrDefault gives null when no Local child has this type,
                                // and that link is dropped. It throws when two or more children
                                // share the type.
                                var folderType = _folderFilterHelper.GetLocalFolderTypeForTaskState(task.Status.Id);
                                var localFolder = localFolders.SingleOrDefault(x => x.FolderType == folderType);
                                if (localFolder != null)
                                {
                                    result.Add(new IFolderObjectModel { Folder = localFolder, Task = task });
                                }
                            }
                        }
                    }
                }
            }

            // Results keep the input order, less any skipped links.
            return result;
        }
    }
}
