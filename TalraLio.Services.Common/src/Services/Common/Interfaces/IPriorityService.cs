namespace TalraLio.Services.Common.Interfaces
{
	using System.Collections.Generic;

	using TalraLio.Services.Common.Faults;
	using TalraLio.Services.Common.Model;
	using TalraLio.Services.Common.Model.Search;

    using System.ServiceModel;

	/// <summary>
	/// Provides access to the priorities.
	/// </summary>
	[ServiceContract(Namespace = "http://talralio.com/")]
	public interface IPriorityService
    {
		/// <summary>
		/// Returns a collection of available priorities.
		/// </summary>
		/// <returns>A Collection of the Priorities</returns>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		IEnumerable<Priority> Retrieve();

		/// <summary>
		/// Returns the Priorities.
		/// </summary>
		/// <param name="searchParameters">Search parameters for filtering of the Priority List.</param>
		/// <returns>Returns an enumerable of <see cref="Priority"/> Objects.</returns>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		IEnumerable<Priority> GetPriorities(PrioritySearchParams searchParameters, out int totalCount);
	}
}
