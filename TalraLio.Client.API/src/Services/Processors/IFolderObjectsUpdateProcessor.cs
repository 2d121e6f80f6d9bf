/*
 * Groups data-layer folder objects by folder: added objects map each folder to task models, and
 * deleted ones map each folder to task Guids.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Processors
{
    internal interface IFolderObjectsUpdateProcessor
    {
        IDictionary<Folder, IList<System.Guid>> ProcessFolderObjectsDeleted(IList<Data.Model.FolderObject> folderObjects);

        IDictionary<Folder, IList<Model.Task>> ProcessFolderObjectsAdded(IList<Data.Model.FolderObject> folderObjects);
    }
}
