/*
 * WCF contract that searches Active Directory groups by a SearchCondition. The total match count
 * comes back as an out value in the same reply as the groups.
 */
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Core;
using TalraLio.Core.ActiveDirectory;
using TalraLio.Services.Common.Faults;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = "http://tempuri.org/")]
	public interface IAdGroupService
	{
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<ADGroup> FindAdGroups(SearchCondition searchCondition, out int totalCount);
	}
}
