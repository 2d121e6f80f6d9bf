/*
 * WCF contract for maintaining activity classes: add, update, delete, list, and mark one as the
 * default by id. Every operation declares ServiceFault, so failures reach clients as typed faults.
 */
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = "http://tempuri.org/")]
	public interface IActivityClassService
	{
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void Add(ActivityClass activityClass);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void Update(ActivityClass activityClass);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void Delete(ActivityClass activityClass);

		/// <summary>
		/// WCF needs unique operation names, so each GetActivityClasses overload carries its own
		/// Name. Renaming either one breaks clients bound to that name.
		/// </summary>
		[OperationContract(Name = "GetActivityClassesNoParams")]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<ActivityClass> GetActivityClasses();

		[OperationContract(Name = "GetActivityClassesByBatchSizeAndTimestamp")]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<ActivityClass> GetActivityClasses(int batchSize, byte[] timestamp);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void SetActivityClassDefault(long id);
	}
}
