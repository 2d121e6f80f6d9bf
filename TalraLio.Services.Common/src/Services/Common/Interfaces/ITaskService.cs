/*
 * Declares the first task contract, which reads a task and its files, creates or updates tasks,
 * commits by session id, and recalls, locks or unlocks a task. The Task alias pins the name to
 * Model.Task.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;

using Task = TalraLio.Services.Common.Model.Task;

namespace TalraLio.Services.Common.Interfaces
{
	/// <summary>
	/// Every operation declares ServiceFault, so clients can catch
	/// FaultException&lt;ServiceFault&gt; instead of an untyped fault.
	/// </summary>
	[ServiceContract(Namespace = Namespaces.Default)]
	public interface ITaskService
	{
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Task GetTaskById(Guid taskId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Guid Create(Task task);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Guid Update(Task task);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		void Commit(Guid sessionId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Task Recall(Guid taskId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Task Lock(Guid taskId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Task Unlock(Guid taskId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Task UnlockInProgressTask(Guid taskId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		ICollection<FileData> GetTaskFiles(Guid taskId);
	}
}
