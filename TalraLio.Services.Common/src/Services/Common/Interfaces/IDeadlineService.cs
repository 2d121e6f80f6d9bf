/*
 * WCF contract that returns deadline rule sets: all of them, the default one, or the one for a
 * state id. SessionMode.Required means it can only be exposed on a binding that supports sessions.
 */
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model.Deadline;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(SessionMode = SessionMode.Required, Namespace = "http://tempuri.org/")]
	public interface IDeadlineService
	{
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		List<DeadlineRuleSet> GetDeadlineRuleSets();

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		DeadlineRuleSet GetDefaultRuleSet();

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		DeadlineRuleSet GetRuleSetByStateId(int stateId);
	}
}
