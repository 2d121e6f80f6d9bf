using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Services.Workers.Interfaces;
using ApiModel = TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Processors
{
    using Model = TalraLio.Client.API.Data.Model;
    /// <summary>
    /// Update processor for processing model updates relating to folder objects
    /// </summary>
    internal class FolderObjectsUpdateProcessor : UpdateProcessorBase<ApiModel.FolderObject, Model.FolderObject>,
        IFolderObjectsUpdateProcessor
    {
        private readonly IFolderObjectWorker _folderObjectWorker;
        private readonly IFolderWorker _folderWorker;

        public FolderObjectsUpdateProcessor(IFolderObjectWorker folderObjectWorker, IFolderWorker folderWorker)
            : base(folderObjectWorker)
        {
            _folderObjectWorker = folderObjectWorker;
            _folderWorker = folderWorker;
        }

        /// <summary>
        /// Processes deleted folder objects and returns the object ids that were deleted for each impacted folder
        /// </summary>
        /// <param name="folderObjects"></param>
        /// <returns>The folders affected, and the object ids that were deleted for each</returns>
        public IDictionary<ApiModel.Folder, IList<Guid>> ProcessFolderObjectsDeleted(IList<Model.FolderObject> folderObjects)
        {
            Dictionary<ApiModel.Folder, IList<Guid>> result = new Dictionary<ApiModel.Folder, IList<Guid>>();

            // Groups by FolderId so each folder is retrieved once, however many of its objects
            // were deleted.
            foreach (IGrouping<Guid, Model.FolderObject> folderObjectsGroup in folderObjects.GroupBy(x => x.FolderId))
            {
                var folder = _folderWorker.RetrieveById(folderObjectsGroup.Key);

                // Objects whose folder can no longer be found are dropped from the result rather
                // than reported.
                if (folder == null)
                    continue;

                // Safe to Add here because GroupBy yields each FolderId once, so the same folder
                // is never added twice.
                result.Add(folder, new List<Guid>());
                foreach (Model.FolderObject folderObject in folderObjectsGroup)
                {
                    result[folder].Add(folderObject.ObjectId);
                }
            }

            return result;
        }


        /// <summary>
        /// Processes added folder objects and returns affected folders - task Ids for each
        /// </summary>
        /// <param name="folderObjects"></param>
        /// <returns>The folders affected, and the tasks that were associated with those folders</returns>
        public IDictionary<ApiModel.Folder, IList<ApiModel.Task>> ProcessFolderObjectsAdded(IList<Model.FolderObject> folderObjects)
        {
            Dictionary<ApiModel.Folder, IList<ApiModel.Task>> result = new Dictionary<ApiModel.Folder, IList<ApiModel.Task>>();
            // The worker turns the data models into API objects that carry their Folder and Task
            // references.
            IList<ApiModel.FolderObject> objectsAdded = _folderObjectWorker.GetObjectsAdded(folderObjects);

            var foldersObjectsGroups = objectsAdded.GroupBy(x => x.Folder);

            foreach (var folderObjectsGroup in foldersObjectsGroups)
            {
                // Objects with no resolved folder cannot be keyed in the dictionary, so they are
                // skipped.
                if (folderObjectsGroup.Key == null)
                {
                    continue;
                }

                result.Add(folderObjectsGroup.Key, folderObjectsGroup.Select(x => x.Task).ToList());
            }

            return result;
        }


        #region Not Supported
        /// <summary>
        /// Folder objects only go through the folder-keyed methods above; the base add, update and
        /// remove paths throw.
        /// </summary>
        public override IList<ApiModel.FolderObject> ProcessAdded(IList<Model.FolderObject> addedObjects)
        {
            throw new NotSupportedException();
        }

        public override IList<ApiModel.FolderObject> ProcessUpdated(IList<ModelUpdatedPayload<Model.FolderObject>> updateObjects)
        {
            throw new NotSupportedException();
        }

        public override IList<Guid> ProcessRemoved(IList<Model.FolderObject> deletedObjects)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
