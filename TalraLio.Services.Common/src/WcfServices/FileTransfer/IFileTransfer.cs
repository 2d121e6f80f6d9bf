/*
 * Declares the WCF contracts for moving task files and auxiliary attachments between clients and
 * the service. IFileTransfer moves each file in a single request or reply message. IFileTransfer2
 * splits uploads and downloads into chunks sent over one session. Several operations come in
 * numbered variants, and the older ones are marked Obsolete so compiled callers get a warning that
 * names the replacement. Pairs such as ListAuxiliaryFiles2 and ListAuxiliaryFilesInternal2 differ
 * in that only the first takes an IdentityToken. The fault declarations name either BhErrorCode or
 * FaultException<BhErrorCodeFault> as the detail type.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using TalraLio.Core;
using TalraLio.WcfServices.Faults;

namespace TalraLio.WcfServices.FileTransfer
{
    /// <summary>
    /// No SessionMode is set, so the WCF default of Allowed applies and no operation here is marked
    /// as starting or ending a session; each call carries everything it needs.
    /// </summary>
    [ServiceContract]
    public interface IFileTransfer
    {
        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        void UploadFile(UploadFileMessage message);

        /// <summary>
        /// Obsolete is used without its error flag, so existing callers still compile with a
        /// warning and the operation stays exposed on the endpoint.
        /// </summary>
        [Obsolete("This method has been superseded by UploadAuxiliaryFile2")]
        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        void UploadAuxiliaryFile(UploadAuxiliaryFileMessage message);

        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        void UploadAuxiliaryFile2(TalraLio.Core.DataContracts.FileTransfer.UploadAuxiliaryFileInfo uploadAuxFileInfo);

        [Obsolete("This method has been superseded by UploadAuxiliaryFileInternal2")]
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        void UploadAuxiliaryFileInternal(UploadAuxiliaryFileInternalMessage message);

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        void UploadAuxiliaryFileInternal2(TalraLio.Core.DataContracts.FileTransfer.UploadAuxiliaryFileInfo auxFileInfo);

        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        DownloadFileMessage DownloadFile(FileTransferInfo fileInfo);

        /// <summary>
        /// The whole file comes back as one byte array in the reply message through the out
        /// parameter, so its size is bounded by the binding's message limits.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        void DownloadFileInternal(Guid fileGuid, out byte[] fileStream);

        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        DownloadFileMessage DownloadAuxiliaryFile(DownloadAuxiliaryFileMessage message);

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        DownloadFileMessage DownloadAuxiliaryFileInternal(DownloadAuxiliaryFileMessage message);

        [Obsolete("This method has been superseded by LinkAuxiliaryFile2")]
        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        void LinkAuxiliaryFile(IdentityToken identity, Guid taskGuid, AuxiliaryFileInfo fileInfo);

        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        void LinkAuxiliaryFile2(IdentityToken identity, Guid taskGuid, TalraLio.Core.DataContracts.FileTransfer.AuxiliaryFileInfo2 fileInfo);

        [Obsolete("This method has been superseded by ListAuxiliaryFiles2")]
        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        List<AuxiliaryFileInfo> ListAuxiliaryFiles(IdentityToken identity, Guid taskGuid);

        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        List<TalraLio.Core.DataContracts.FileTransfer.AuxiliaryFileInfo2> ListAuxiliaryFiles2(IdentityToken identity, Guid taskGuid);

        [Obsolete("This method has been superseded by ListAuxiliaryFilesInternal2")]
        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        List<AuxiliaryFileInfo> ListAuxiliaryFilesInternal(Guid taskGuid);

        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        List<TalraLio.Core.DataContracts.FileTransfer.AuxiliaryFileInfo2> ListAuxiliaryFilesInternal2(Guid taskGuid);

        /// <summary>
        /// The same operation is also declared on IFileTransfer2, so it can be reached through
        /// either contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        List<TalraLio.Core.DataContracts.FileTransfer.AuxiliaryFileInfo2> ListAuxiliaryFilesInternal3(Guid taskGuid);

        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        void DeleteAuxiliaryFile(IdentityToken identity, Guid fileGuid);

        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        void DeleteAuxiliaryFileInternal(Guid fileGuid);

        /// <summary>
        /// Takes no identity token, only the source and destination task ids.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        void CopyAuxiliaryFiles(Guid sourceTaskGuid, Guid destTaskGuid);
        
        /// <summary>
        /// Takes and returns nothing, so a call that completes only shows that the endpoint
        /// answers.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        void Ping();

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        bool CanUserAccessAttachment(Guid fileGuid, Guid userGuid);

        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        void MarkAuxiliaryFileAsPrinted(Guid fileGuid);
    }

    /// <summary>
    /// Sessions are required because the chunk operations below carry no upload metadata and rely
    /// on calls made earlier over the same channel.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IFileTransfer2
    {
        /// <summary>
        /// WCF needs a unique name for each operation, so the two StartUpload overloads are
        /// published as NoIdentity and WithIdentity. Both can open the session and send the file
        /// metadata together with the first chunk.
        /// </summary>
        [OperationContract(Name="NoIdentity", IsInitiating = true)]
        void StartUpload(TalraLio.Core.DataContracts.FileTransfer.AuxiliaryFileInfo2 auxFileInfo, byte[] chunkData);

        [OperationContract(Name="WithIdentity", IsInitiating = true)]
        void StartUpload(TalraLio.Core.DataContracts.FileTransfer.AuxiliaryFileInfo2 auxFileInfo, IdentityToken identity,
           byte[] chunkData);

        /// <summary>
        /// Because IsInitiating is false, WCF rejects this as the first call on a session, so a
        /// StartUpload must come first over the same channel; fileId selects the upload that the
        /// chunk extends.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        [FaultContract(typeof(BhErrorCode))]
        void UploadChunk(Guid fileId, byte[] chunkData);

        /// <summary>
        /// Not marked IsTerminating, so the session stays open after this call.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        [FaultContract(typeof(BhErrorCode))]
        void UploadComplete(Guid fileId);

        [OperationContract(IsInitiating = true)]
        [FaultContract(typeof(BhErrorCode))]
        long StartDownload(Guid fileId);

        /// <summary>
        /// Carries no file id, so which file is read is left to the session that StartDownload
        /// opened; offset is a long while size is an int.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        [FaultContract(typeof (BhErrorCode))]
        byte[] DownloadChunk(long offset, int size);

        /// <summary>
        /// Like UploadComplete, this does not set IsTerminating and so does not close the session.
        /// </summary>
        [OperationContract(IsInitiating = false)]
        [FaultContract(typeof(BhErrorCode))]
        void CompleteDownload();

        /// <summary>
        /// IsInitiating keeps its default of true, so this call, like CanUserAccessAttachment
        /// below, may open a session by itself without any upload or download.
        /// </summary>
        [OperationContract]
        List<TalraLio.Core.DataContracts.FileTransfer.AuxiliaryFileInfo2> ListAuxiliaryFilesInternal3(Guid taskGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        bool CanUserAccessAttachment(Guid fileGuid, Guid userGuid);
    }
}
