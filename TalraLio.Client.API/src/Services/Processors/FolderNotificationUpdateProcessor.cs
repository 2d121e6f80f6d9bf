/*
 * Turns added or changed folder notification settings into the list of folders affected by the
 * change, looking each folder up through the same folder worker the base class receives. Each
 * added setting yields one lookup, while an updated payload yields one only when its
 * ReceiveNotifications flag differs between the old and new model. Results keep input order and
 * are not deduplicated.
 */
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Services.Workers.Interfaces;
using ApiModel = TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Processors
{
    using Model = TalraLio.Client.API.Data.Model;
    /// <summary>
    /// Update processor for processing folder notification updates
    /// </summary>
    internal class FolderNotificationUpdateProcessor : UpdateProcessorBase<ApiModel.Folder, Model.Folder>,
        IFolderNotificationUpdateProcessor
    {
        /// <summary>
        /// Same instance handed to the base constructor, kept under its IFolderWorker type so
        /// RetrieveById yields API folders.
        /// </summary>
        private readonly IFolderWorker _worker;

        public FolderNotificationUpdateProcessor(IFolderWorker worker) : base(worker)
        {
            _worker = worker;
        }


        /// <summary>
        /// Processes added folder notification settings and returns the impacted folders
        /// </summary>
        /// <param name="modelAdded"></param>
        /// <returns>The impacted folders</returns>
        public IList<ApiModel.Folder> ProcessNotificationAdded(IList<Model.FolderNotificationSettings> modelAdded)
        {
            IList<ApiModel.Folder> impactedFolders = new List<ApiModel.Folder>();

            foreach (Model.FolderNotificationSettings folderNotificationSettings in modelAdded)
            {
                // The setting's Id is used as the folder id, so two settings sharing an Id add
                // that folder twice.
                impactedFolders.Add(_worker.RetrieveById(folderNotificationSettings.Id));
            }
            return impactedFolders;
        }

        /// <summary>
        /// Processes update notification settings and returns the impacted folders
        /// </summary>
        /// <param name="modelUpdatedPayloads"></param>
        /// <returns>The impacted folders</returns>
        public IList<ApiModel.Folder> ProcessNotificationUpdates(
            IList<ModelUpdatedPayload<Model.FolderNotificationSettings>> modelUpdatedPayloads)
        {
            IList<ApiModel.Folder> impactedFolders = new List<ApiModel.Folder>();
            // Deferred query, run by the loop below; a payload going true to true while other
            // fields change is skipped.
            var foldersWithNotificationSettingsChanged = modelUpdatedPayloads
                .Where(x => x.NewModel.ReceiveNotifications != x.OldModel.ReceiveNotifications);

            foreach (var folder in foldersWithNotificationSettingsChanged)
            {
                // Looks up by the new model's Id.
                impactedFolders.Add(_worker.RetrieveById(folder.NewModel.Id));
            }
            return impactedFolders;
        }
    }
}
