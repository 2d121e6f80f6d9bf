/*
 * WCF contract with one operation that accepts a batch of UserActivity records. Because it is
 * marked Obsolete, any compiling code that refers to it gets a warning.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = "http://tempuri.org/")]
	[Obsolete("Unused Time Capture feature, empty shell retained for backwards compat.")]
	public interface IActivityService
	{
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void AddActivities(IEnumerable<UserActivity> userActivities);
	}
}
