/*
 * WCF contract for downloading a file, either the latest or a given version, in chunks. The
 * required session lets DownloadChunk, which names no file, follow an earlier BeginDownload call.
 */
using System;
using System.ServiceModel;
using TalraLio.Services.Common.Faults;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(SessionMode = SessionMode.Required, Namespace = "http://tempuri.org/")]
	public interface IDownloadService
	{
		[OperationContract(IsInitiating = true, Name = "BeginDownloadOfLatest")]
		[FaultContract(typeof(ServiceFault))]
		long BeginDownload(Guid fileId);

		[OperationContract(IsInitiating = true)]
		[FaultContract(typeof(ServiceFault))]
		long BeginDownload(Guid fileId, short version);

		[OperationContract(IsInitiating = true)]
		[FaultContract(typeof(ServiceFault))]
		byte[] DownloadChunk(int offset, int size);
	}
}
