namespace TalraLio.Services.Common.Interfaces
{
	using System;
	using System.Collections.Generic;
	using System.ServiceModel;

	using TalraLio.Services.Common.Faults;
	using TalraLio.Services.Common.Model;

	/// <summary>
	/// Provides report graphs and historic reporting data.
	/// </summary>
	[ServiceContract(Namespace = "http://tempuri.org/")]
	public interface IReportService
	{
		/// <summary>
		/// Returns the report graph for the given report.
		/// </summary>
		/// <returns>The <see cref="ReportGraph"/>.</returns>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		ReportGraph GetReportGraph(Guid reportId, int locale);

		/// <summary>
		/// Returns the report graph for the given report, filtered by date.
		/// </summary>
		/// <returns>The <see cref="ReportGraph"/>.</returns>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		ReportGraph GetReportGraphEx(Guid reportId, DateTimeOffset startDate, DateTimeOffset endDate, int locale);

		/// <summary>
		/// Returns a collection of historic tasks.
		/// </summary>
		/// <param name="batchSize">The maximum number of items to return.</param>
		/// <param name="lastAuditId">The ID of the task audit record that represents the last (most recent) task that was loaded in the database.</param>
		/// <returns>A collection of historic tasks.</returns>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		IEnumerable<HistoricTaskAudit> GetHistoricTaskAudits(int batchSize, long lastAuditId);

		/// <summary>
		/// Returns a collection of historic tasks.
		/// </summary>
		/// <param name="batchSize">The maximum number of items to return.</param>
		/// <param name="lastTimestamp">The candidate key value that represents the last (most recent) task that was loaded in the database.</param>
		/// <returns>A collection of historic tasks.</returns>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		IEnumerable<HistoricTask> GetHistoricTasks(int batchSize, byte[] lastTimestamp);

		/// <summary>
		/// Returns a collection of historic users.
		/// </summary>
		/// <param name="batchSize">The maximum number of items to return.</param>
		/// <param name="lastTimestamp">The candidate key value that represents the last (most recent) task that was loaded in the database.</param>
		/// <returns>A collection of historic users.</returns>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		IEnumerable<HistoricUser> GetHistoricUsers(int batchSize, byte[] lastTimestamp);

		/// <summary>
		/// Returns a collection of historic departments.
		/// </summary>
		/// <param name="batchSize">The maximum number of items to return.</param>
		/// <param name="lastTimestamp">The candidate key value that represents the last (most recent) task that was loaded in the database.</param>
		/// <returns>A collection of historic departments.</returns>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		IEnumerable<HistoricDepartment> GetHistoricDepts(int batchSize, byte[] lastTimestamp);

		/// <summary>
		/// Returns a collection of User Department Permissions.
		/// </summary>
		/// <param name="batchSize">The maximum number of items to return.</param>
		/// <param name="lastTimestamp">The candidate key value that represents the last (most recent) user department permission that was loaded in the database.</param>
		/// <returns>A collection of User Department Permissions.</returns>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		IEnumerable<UserDeptPermission> GetUserDeptPermissions(int batchSize, byte[] lastTimestamp);

		/// <summary>
		/// Returns a collection of historic user department memberships.
		/// </summary>
		/// <param name="batchSize">The maximum number of items to return.</param>
		/// <param name="lastTimestamp">The candidate key value that represents the last (most recent) task that was loaded in the database.</param>
		/// <returns>A collection of historic user department memberships.</returns>
		[FaultContract(typeof(ServiceFault))]
		[OperationContract]
		IEnumerable<HistoricUserDepartment> GetHistoricUserDepts(int batchSize, byte[] lastTimestamp);

		/// <summary>
		/// Returns a collection of historic offices.
		/// </summary>
		/// <param name="batchSize">The maximum number of items to return.</param>
		/// <param name="lastTimestamp">The candidate key value that represents the last (most recent) task that was loaded in the database.</param>
		/// <returns>A collection of historic offices.</returns>
		[FaultContract(typeof(ServiceFault))]
        [OperationContract]
        IEnumerable<HistoricOffice> GetHistoricOffices(int batchSize, byte[] lastTimestamp);
	}
}
