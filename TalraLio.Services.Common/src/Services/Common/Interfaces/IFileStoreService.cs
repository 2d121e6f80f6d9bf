/*
 * WCF contract for reading and saving file-store settings by Guid, where SetFileStore both takes
 * and returns a FileStore.
 */
using System.ServiceModel;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;
using Guid = System.Guid;

namespace TalraLio.Services.Common.Interfaces
{
    /// <summary>
    /// SessionMode.Allowed plus IsInitiating on both operations means either call may open a
    /// session, and the contract also works over bindings without sessions.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, Namespace = "http://dataservices.example/")]
    public interface IFileStoreService
    {
        /// <summary>
        /// Получение сохраненных настроек места хранения.
        /// </summary>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(ServiceFault))]
        FileStore GetFileStore(Guid id);

        /// <summary>
        /// Создание или модеификация места хранения.
        /// </summary>
        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(ServiceFault))]
        FileStore SetFileStore(FileStore fileStore);
    }
}
