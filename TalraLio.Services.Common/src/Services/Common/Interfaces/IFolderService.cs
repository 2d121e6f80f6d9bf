/*
 * WCF contract for folder lookup, either by search criteria or by string identifiers.
 */
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Common.Model.Search;

namespace TalraLio.Services.Common.Interfaces
{
    [ServiceContract(Namespace = "http://dataservices.example/")]
    public interface IFolderService
    {
        /// <summary>
        /// totalCount comes back as an out parameter in the same reply, next to the returned
        /// folders.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(Faults.ServiceFault))]
        IEnumerable<Folder> GetFolders(FolderSearchParams searchParams, out int totalCount);

        [OperationContract]
        [FaultContract(typeof(Faults.ServiceFault))]
        IEnumerable<Folder> GetFoldersById(IEnumerable<string> folderIds);
    }
}
