/*
 * Declares the second task contract, on the Default namespace. Beyond the first one it adds split
 * creation under a parent task, bulk recall, and adding a folder destination to many tasks, and
 * here Commit returns the task. Recall, RecallTasks and Lock also declare LockFault, which clients
 * can catch separately from ServiceFault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Core;
using TalraLio.NetCommon;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;

using Task = TalraLio.Services.Common.Model.Task;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = Namespaces.Default)]
	public interface ITaskService2
	{
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Task Retrieve(Guid taskId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Guid Create(Task task);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Guid CreateSplit(Guid parentTaskId, Task task);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Guid Update(Task task);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Task Commit(Guid sessionId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(LockFault))]
		Task Recall(Guid taskId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(LockFault))]
		void RecallTasks(IEnumerable<Guid> taskIds);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		[FaultContract(typeof(LockFault))]
		Task Lock(Guid taskId);

		/// <summary>
		/// Unlock declares only ServiceFault, unlike Lock.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Task Unlock(Guid taskId);

		/// <summary>
		/// Takes many task ids but a single targetFolderId.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void AddDestination(IEnumerable<Guid> taskIds, Guid targetFolderId);
	}
}
