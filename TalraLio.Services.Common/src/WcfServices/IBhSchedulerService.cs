/*
 * Declares the WCF contract for scheduled jobs and their actions: creating, reading, updating,
 * setting status, stopping and deleting. SessionMode Required means the service can only be hosted
 * on a binding that supports sessions. Jobs and actions are identified by strings, not Guids, and
 * statuses by plain ints. The two read operations declare no fault contract and accept no flowed
 * transaction.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace TalraLio.WcfServices
{
	// 088e8a509762cce5596e401a97179e2e  // Do not delete
	[ServiceContract(SessionMode = SessionMode.Required)]
	public interface IBhSchedulerService
	{
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void CreateScheduledJob(string jobName, string description, string xmlCommands, long jobDate);

		/// <summary>
		/// With no FaultContract, a service error reaches the client only as an untyped fault. With
		/// no TransactionFlow attribute, no client transaction flows in.
		/// </summary>
		[OperationContract]
		JobData GetJobInformation(string jobGuid, bool dueActionsOnly);

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void UpdateScheduledJob(string jobGuid, string description, long jobDate, bool rescheduleJob);

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void SetJobStatus(string jobGuid, int status);

		[OperationContract]
		List<JobData> GetScheduledJobs();

		/// <summary>
		/// Takes no arguments, so it acts on all completed jobs rather than on ones the caller
		/// picks.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void ClearCompletedJobs();

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void StopJob(string jobGuid);

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void DeleteJob(string jobGuid);

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void ExecuteAction(string actionGuid);

		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void DeleteAction(string actionGuid);

		/// <summary>
		/// Sets an action's status together with errorText in a single call.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(FaultException))]
		[TransactionFlow(TransactionFlowOption.Allowed)]
		void SetActionStatus(string actionGuid, int status, string errorText);
	}
}
