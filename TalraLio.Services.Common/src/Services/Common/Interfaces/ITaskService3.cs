/*
 * Declares the third task contract, on the Namespaces.TalraLio namespace and built on the v2 Task
 * model. It covers reading and searching tasks, creating and updating them, locking, splits,
 * recall, file attachment and moving tasks between workflow steps. LockFault is aliased to the
 * Faults.v2 type, so Lock and Unlock declare that type rather than the one in Faults.
 */
using System;
using System.Collections.Generic;
using TalraLio.NetCommon;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;
using System.ServiceModel;
using TalraLio.Services.Common.Model.Search;
using TalraLio.Services.Common.Model.v2;

using Task = TalraLio.Services.Common.Model.v2.Task;
using LockFault = TalraLio.Services.Common.Faults.v2.LockFault;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = Namespaces.TalraLio)]
	public interface ITaskService3
	{
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task GetTask(Guid taskId);

        /// <summary>
        /// WCF cannot publish two operations under one name, so this Create overload goes out as
        /// CreateWithParams while Create(Task) keeps the plain name. Clients call it by the
        /// published name.
        /// </summary>
        [OperationContract(Name = "CreateWithParams")]
        [FaultContract(typeof(ServiceFault))]
        Task Create(TaskCreationParams taskCreationParams);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Guid Create(Task task);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Guid Update(Task task);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task Commit(Guid sessionId);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LockFault))]
        Task Lock(Guid taskId);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        [FaultContract(typeof(LockFault))]
        Task Unlock(Guid taskId);

        /// <summary>
        /// total is an out parameter, which WCF sends back in the same reply, so one call yields
        /// both the tasks and a count.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<Task> GetTasks(TaskSearchParams searchParams, out int total);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<AudioSplitInfo> GetAudioSplitsInfo(Guid taskId);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Guid CreateSplit(Guid parentTaskId, Task task);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void RecallTasks(IEnumerable<Guid> taskIds);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void AddDestination(IEnumerable<Guid> taskIds, Guid targetFolderId);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Task SelectOption(Guid taskId, Guid workflowId, Guid stepId, Guid optionId, string notes);

        /// <summary>
        /// The C# defaults on the last three parameters are not carried in the WCF metadata, so
        /// callers through a generated proxy may have to pass all five arguments.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        bool AttachFiles(Guid taskId, List<Guid> fileIds, Guid? onBehalfOfId = null, string onBehalfOfName = null, List<ExternalReference> additionalExternalReferences = null);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        void FailSplit(Guid taskId);

        /// <summary>
        /// The split operations are keyed differently: PrepareSplit and FailSplit take a task id,
        /// while CommitSplit and GetSplitStatus take a session id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        SplitResult PrepareSplit(Guid taskId);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        SplitResult CommitSplit(Guid sessionId);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        SplitStatus GetSplitStatus(Guid sessionId);

        /// <summary>
        /// Published as LockTaskForProcessing so it does not clash with Lock(Guid). This overload
        /// also takes a workflow step type id and declares no LockFault.
        /// </summary>
        [OperationContract(Name = "LockTaskForProcessing")]
        [FaultContract(typeof(ServiceFault))]
        Task Lock(Guid taskId, Guid workflowStepTypeId);

        /// <summary>
        /// Published as UnlockTaskForProcessing; unlike Unlock(Guid), it returns a bool instead of
        /// the task and declares no LockFault.
        /// </summary>
        [OperationContract(Name = "UnlockTaskForProcessing")]
        [FaultContract(typeof(ServiceFault))]
        bool Unlock(Guid taskId, Guid workflowStepTypeId);

        [OperationContract]
		[FaultContract(typeof(ServiceFault))]
        void MoveToNextStepByOption(Guid taskId, Guid stepTypeId, TargetStepOption targetStepOption, Guid stepIconId, string failureMessage);
        
        [OperationContract]
		[FaultContract(typeof(ServiceFault))]
        void SetSuggestedWorkTypes(Guid taskId, IEnumerable<Guid> suggestedWorkTypeIds);

        [OperationContract]
		[FaultContract(typeof(ServiceFault))]
        Guid? GetWorkflowStepOptionId(Guid taskId);
    }
}
