/*
 * Duplex session contract: StartSession must open the session, later operations run inside it,
 * StopSession ends it, and the service answers through the callback interface.
 */
using System;
using System.ServiceModel;

using TalraLio.Core;

namespace TalraLio.WcfComms.Common.Interfaces
{
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IBhSessionCallback))]
    public interface IBhSessionService
    {
        [OperationContract(IsOneWay = true, IsInitiating = true)]
        void StartSession();

        [OperationContract(IsOneWay = true, IsInitiating = false, IsTerminating = true)]
        void StopSession();

        [OperationContract(IsOneWay = true, IsInitiating = false)]
        void PingSession();

        [OperationContract(IsOneWay = true, IsInitiating = false)]
        void ProcessMessage(long messageId, int messageType, string xmlMessage);

        /// <summary>
        /// Request-reply, unlike most operations here, so a fault from a failing chunk reaches the
        /// caller.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        [FaultContract(typeof(FaultException))]
        void UploadFileChunk(Guid fileGuid, byte[] buffer, long fileSize);

        /// <summary>
        /// The total file size comes back through the out parameter alongside the chunk bytes.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        [FaultContract(typeof(FaultException))]
        byte[] DownloadFileChunk(Guid fileGuid, int numBytes, out long fileSize);

        /// <summary>
        /// One-way, so the transfer outcome is reported without waiting for a reply or receiving
        /// any fault.
        /// </summary>
        [OperationContract(IsOneWay = true, IsInitiating = false)]
        void FileTransferComplete(Guid fileGuid, FileTransferMode transferMode);

        [OperationContract(IsOneWay = true, IsInitiating = false)]
        void FileTransferFailed(Guid fileGuid, FileTransferMode transferMode);
    }
}
