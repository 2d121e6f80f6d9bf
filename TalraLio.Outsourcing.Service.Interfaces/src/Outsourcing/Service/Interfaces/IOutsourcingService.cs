/*
 * WCF service contract for outsourced work: callers list active tasks and close them by id, upload
 * a file with its metadata in chunks, then fetch a Transcription and its bytes by task id. Uploads
 * and downloads are each split into begin, chunk, end and cancel operations.
 */
using TalraLio.Outsourcing.Service.Interfaces.DataTypes;
using System.ServiceModel;

namespace TalraLio.Outsourcing.Service.Interfaces
{
	[ServiceContractAttribute(Namespace = "http://talralio.com/services")]
	public interface IOutsourcingService
	{
        [OperationContract]
        DataTypes.Task[] GetActiveTasks();

        [OperationContract]
        void CompleteTask(long taskId);

        [OperationContract]
        void CancelTask(long taskId, string reason);

        [OperationContract]
        void FailTask(long taskId);

        [OperationContract]
        long BeginFileUpload(string dictationId, string fileName, long fileSize, string authorName, string departmentId, Metadata[] metadata);

        /// <summary>
        /// Each chunk carries its own byte offset in filePosition.
        /// </summary>
        [OperationContract]
        bool UploadFileChunk(long taskId, byte[] data, long filePosition);

        [OperationContract]
        void EndFileUpload(long taskId, string hashSum);

        [OperationContract]
        void CancelFileUpload(long taskId);

        [OperationContract]
        Transcription BeginFileDownload(long taskId);

        /// <summary>
        /// The caller passes the offset to read from; a DownloadChunk with EndOfFile set is the
        /// last block.
        /// </summary>
        [OperationContract]
        DownloadChunk DownloadFileChunk(long taskId, long filePosition);

        [OperationContract]
        string EndFileDownload(long taskId);

        [OperationContract]
        void CancelFileDownload(long taskId);
	}
}
