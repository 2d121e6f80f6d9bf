/*
 * WCF contract for the values of data sources. A source's values can be read whole, per form,
 * filtered with a total count, or narrowed to a parent value. The contract can also replace a
 * source's values and check a single value, or a parent/child pair, against its source.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Core;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = "http://tempuri.org/")]
	public interface IDataValueService
	{
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		DataValue[] GetValues(Guid dataSourceId);

		/// <summary>
		/// Returns a Dictionary keyed by Guid, which WCF serializes as a list of key/value pairs.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Dictionary<Guid, DataValue[]> GetValuesForForm(Guid formInstanceId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		DataValue[] GetValuesFilter(Guid dataSourceId, SearchCondition searchCondition, out int totalCount);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		DataValue[] GetValuesForParent(Guid dataSourceId, string parentValue);

		/// <summary>
		/// The out count comes before parentValue in the signature, but WCF sends it only in the
		/// reply, so the request carries three inputs.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		DataValue[] GetValuesForParentFilter(Guid dataSourceId, SearchCondition searchCondition, out int totalCount, string parentValue);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void SetValues(Guid dataSourceId, DataValue[] values, string details);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		ParentChildValid ValidateParentChildValue(Guid parentSourceId, string parentValue, Guid childSourceId, string childValue);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		bool ValidateValue(Guid sourceId, string value);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		bool ValidateValueForParent(Guid sourceId, string value, string parentValue);
	}
}
