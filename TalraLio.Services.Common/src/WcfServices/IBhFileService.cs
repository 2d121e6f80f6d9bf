/*
 * Session-based file contract: a transactional SubmitFile call, icon upload and download, and
 * reading and editing the allowed file extension list.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace TalraLio.WcfServices
{
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IBhFileService
    {   
        #region legacy functions

        /// <summary>
        /// TransactionFlow Mandatory means the client must flow a transaction into this call, so
        /// the binding must support transaction flow.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Mandatory)]
        Int32 SubmitFile(string fileGuid, string userGuid, string fileName);

        #endregion

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        void UploadIcon(IconUploadMessage uploadMessage);

        /// <summary>
        /// The icon bytes come back through the out parameter of this request-reply call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        void DownloadIcon(string iconGuid, out byte[] iconData);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        List<string> ListAllowedFileExtensions();

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        void EditAllowedFileExtensions(FileExtensionAction editAllowedExtensionsMessage);
    }
}
