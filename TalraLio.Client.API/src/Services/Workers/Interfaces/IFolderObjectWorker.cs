/*
 * Adds to the generic folder object worker a conversion of added data-layer folder objects into
 * model folder objects.
 */
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;
using Model = TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    internal interface IFolderObjectWorker : IWorkerBase<FolderObject, Model.FolderObject>
    {
        IList<Model.FolderObject> GetObjectsAdded(IList<FolderObject> folderObjects);
    }
}
