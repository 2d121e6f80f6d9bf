/*
 * Declares the session-bound WCF contract for task operations, layered on ITokenTaskService:
 * locking, reading and updating tasks, corrections, tokens, speech recognition job handoff and
 * workflow option selection. Every operation declares a fault contract. Only the lock, update,
 * option selection and custom attribute calls allow a client transaction to flow in.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Security;
using TalraLio.Core;
using TalraLio.Core.Data;

namespace TalraLio.WcfServices
{
    /// <summary>
    /// SessionMode.Required makes the host reject at load any binding that cannot carry a session.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IBhTaskService : ITokenTaskService
    {
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void LockTask(Guid taskGuid, Guid userGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UnlockTask(Guid taskGuid, Guid userGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        BasicTaskInfo GetTask(Guid taskGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        TaskInfo GetTaskInfo(Guid taskGuid);

        /// <summary>
        /// Task is not System.Threading.Tasks.Task, whose namespace is not imported here. Faults
        /// for this call carry a BhErrorCode detail rather than FaultException.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(BhErrorCode))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UpdateTask(Task task);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        List<TaskData> GetAllTasksForUser(Guid userGuid, int locale);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        void AddCorrection(Guid taskGuid, Guid fileGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        string GetCorrectionToken(Guid taskGuid);

        /// <summary>
        /// Declares MessageSecurityException as a second fault detail type besides FaultException.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [FaultContract(typeof(MessageSecurityException))]
        string GetTokenForWordAddins(Guid taskId, IdentityToken identity);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        TranscriptionTaskData GetNextSpeechRecognitionTask(bool processRemote, Guid? serverGuid);

        /// <summary>
        /// Both job calls key a job by taskGuid and fileGuid; only this one also carries serverGuid
        /// and the isTranscription flag.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        void SetTranscriptionJobInProgress(Guid taskGuid, Guid fileGuid, Guid serverGuid, bool isTranscription);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        void SetTranscriptionJobComplete(Guid taskGuid, Guid fileGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        bool CanUserAccessTask(Guid taskGuid, Guid userGuid, bool taskRequired);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SelectOptionOnTasks(List<Guid> tasks, Guid optionGuid, Guid userGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SelectOptionOnTask(Guid task, Guid workflowGuid, Guid stepGuid, Guid optionGuid, Guid userGuid);

        /// <summary>
        /// The notes variant is a separately named operation because operation names within a
        /// contract must be unique unless OperationContract sets Name.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void SelectOptionOnTaskWithNotes(Guid task, Guid workflowGuid, Guid stepGuid, Guid optionGuid, Guid userGuid, string notes);

        [OperationContract]
        [FaultContract(typeof(FaultException))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        Dictionary<string, string> GetCustomAttributes(Guid taskGuid);
    }
}
