/*
 * Declares the WCF contract that returns a caller's workflows, either as a typed list or as a
 * DataTable, both looked up by an IdentityToken and faulting with BhErrorCode.
 */
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using TalraLio.Core;

namespace TalraLio.WcfServices
{
	// 57844bae119fb1d2271f1990a046d8c7  // Do not delete
	[ServiceContract]
    public interface IBhQueryUserService
	{
		[OperationContract]
		[FaultContract(typeof(BhErrorCode))]
		List<WorkflowData> GetWorkflowsForUser(IdentityToken identityToken);
		[OperationContract]
		[FaultContract(typeof(BhErrorCode))]
		DataTable GetWorkflowsForSmartClient(IdentityToken identityToken);

	}
}
