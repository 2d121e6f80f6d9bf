/*
 * Declares a WCF contract that stores SyncDetail records and reads them back by sync id together
 * with an integer object type.
 */
using System;
using System.ServiceModel;

using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = Namespaces.TalraLio)]
	public interface ISynchronisationService
	{
		[OperationContract]
		void UpdateSyncDetails(SyncDetail detail);

		[OperationContract]
		SyncDetail GetSyncDetails(Guid syncId, int objectType);
	}
}
