/*
 * One-way messages the session service sends back to its client: messages and responses keyed by a
 * message id, file upload and download notices naming a file Guid, and a closing notice.
 */
using System;
using System.ServiceModel;

namespace TalraLio.WcfComms.Common.Interfaces
{
    public interface IBhSessionCallback
    {   
        /// <summary>
        /// Being one-way, the service neither waits for the client nor receives a fault from it.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void OnMessage(long messageId, string xmlMessage);

        [OperationContract(IsOneWay = true)]
        void OnResponse(long messageId, int messageType, string xmlMessage);

        [OperationContract(IsOneWay = true)]
        void OnUploadFile(long messageId, Guid fileGuid, string fileName);

        [OperationContract(IsOneWay = true)]
        void OnDownloadFile(long messageId, Guid fileGuid, string fileName);

        [OperationContract(IsOneWay = true)]
        void OnConnectionClosing();
    }
}
