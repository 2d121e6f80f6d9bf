/*
 * WCF contract for distributed file storage: registering an upload at a location and completing
 * it, getting a download location for a file version, and listing online file service addresses
 * for a location. Sessions are allowed but not required.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model.Files;
using TalraLio.Services.Common.Model.ServiceConfiguration;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(SessionMode = SessionMode.Allowed, Namespace = "http://talralio.com/")]
	public interface IDistributedFileDataService
	{
		[OperationContract(IsInitiating = true)]
		[FaultContract(typeof(ServiceFault))]
		string RegisterFileUpload(Guid sessionId, File file, Guid locationId);

		/// <summary>
		/// Takes the same session id and File that were used for the registration it completes.
		/// </summary>
		[OperationContract(IsInitiating = true)]
		[FaultContract(typeof(ServiceFault))]
		void CompleteFileUpload(Guid sessionId, File file);

		[OperationContract(IsInitiating = true)]
		[FaultContract(typeof(ServiceFault))]
		string GetDownloadLocation(Guid fileGuid, short? fileVersion);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<ServiceEndpoint> GetOnlineFileServiceBaseAddresses(Guid locationId);
	}
}
