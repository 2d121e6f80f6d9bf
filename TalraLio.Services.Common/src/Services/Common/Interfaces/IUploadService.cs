/*
 * Declares a session-based WCF upload contract: SessionMode.Required needs a binding that supports
 * sessions. StartUpload, AddLink or GetAllowedFileTypes may open a session, while UploadChunk and
 * UploadComplete are accepted only inside a session already opened.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = Namespaces.Default, SessionMode = SessionMode.Required)]
	public interface IUploadService
	{
		[OperationContract(IsInitiating = true)]
		[FaultContract(typeof(ServiceFault))]
		void StartUpload(Guid sessionId, FileData fileData, byte[] chunkData);

		[OperationContract(IsInitiating = true)]
		[FaultContract(typeof(ServiceFault))]
		void AddLink(Guid sessionId, LinkData linkData);

		/// <summary>
		/// IsInitiating = false makes WCF reject this call if it comes first on a channel, so
		/// chunks must follow StartUpload on the same proxy.
		/// </summary>
		[OperationContract(IsInitiating = false)]
		[FaultContract(typeof(ServiceFault))]
		void UploadChunk(byte[] chunkData);

		[OperationContract(IsInitiating = false)]
		[FaultContract(typeof(ServiceFault))]
		void UploadComplete();

		[OperationContract(IsInitiating = true)]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<string> GetAllowedFileTypes();
	}
}
