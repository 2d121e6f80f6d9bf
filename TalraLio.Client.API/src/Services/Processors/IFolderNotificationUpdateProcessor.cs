/*
 * Turns added or updated data-layer folder notification settings into lists of service-model
 * Folder objects, with one method for each kind of change.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Data.Events;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Processors
{
    internal interface IFolderNotificationUpdateProcessor
    {
        IList<Folder> ProcessNotificationAdded(IList<Data.Model.FolderNotificationSettings> modelAdded);
        IList<Folder> ProcessNotificationUpdates(IList<ModelUpdatedPayload<Data.Model.FolderNotificationSettings>> modelUpdatedPayloads);
    }
}
