/*
 * Declares the session-based WCF contract for managing workflows. Its operations create, update
 * and delete workflows, link groups, destinations and escalations to them, query them, register
 * step types and read step options. Every operation except GetTasksThatCanEscalate allows a
 * caller's transaction to flow in, so several calls can be committed or rolled back together when
 * the binding supports transaction flow. Workflows are identified by Guid in some operations and
 * by string in others, and many calls take an int locale.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Core;
using TalraLio.Core.WCF.DataTypes.Workflow;
using TalraLio.NetCommon;
using TalraLio.WcfServices.Faults;

namespace TalraLio.WcfServices
{
    /// <summary>
    /// With SessionMode.Required, the service cannot be opened on a binding that lacks sessions. No
    /// operation sets IsInitiating, so any of them may start the session.
    /// </summary>
    [global::System.ServiceModel.ServiceContract(SessionMode = SessionMode.Required)]
    public interface IBhWorkflowService
    {
        /// <summary>
        /// DuplicateFault is the declared fault, so a clashing create reaches a client as a typed
        /// FaultException it can catch.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (FaultException<DuplicateFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void CreateWorkflow(WorkflowDataEx workflowData, int locale);
      
        [OperationContract]
        [FaultContract(typeof(FaultException<WorkflowDoesNotExistFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UpdateWorkflow(WorkflowDataEx workflowData, int locale);

        /// <summary>
        /// These existence checks answer with a bool; BhErrorCodeFault is declared only for errors,
        /// not for a missing workflow.
        /// </summary>
        [OperationContract]        
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        bool DoesWorkflowExist(Guid guid);

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        bool DoesWorkflowStepExist(Guid workflowGuid, Guid workflowStepGuid);

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        bool DoesWorkflowStepTypeExist(Guid guid);
        
        /// <summary>
        /// The workflow is given as a string here but as a Guid in CreateWorkflow and
        /// DoesWorkflowExist, and the group is named rather than identified by id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (FaultException<DuplicateFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddGroupToWorkflow(string workflowGuid, string groupName, int locale);
        
        [OperationContract]        
        [FaultContract(typeof(FaultException<WorkflowDoesNotExistFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void RemoveGroupFromWorkflow(string workflowGuid, string groupName, int locale);
        
        [OperationContract]
        [FaultContract(typeof (FaultException<DuplicateFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UpdateWorkflowDestination(string workflowGuid, string destinationName, bool destinationIsUser, int locale);
        
        [OperationContract]        
        [FaultContract(typeof (FaultException<WorkflowDoesNotExistFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteWorkflow(string workflowGuid);

        /// <summary>
        /// Takes a list of Guids, while DeleteWorkflow takes a single workflow id as a string.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(FaultException<WorkflowDoesNotExistFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteWorkflows(List<Guid> workflowsToDelete);

        /// <summary>
        /// Links an escalation from one workflow to another, with a deadline, whether weekends
        /// count, and a warning lead time in minutes.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (FaultException<WorkflowDoesNotExistFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UpdateWorkflowEscalation(string workflowGuidFrom, string WorkflowGuidTo, DateTime escalateIfNotCompletedBy, bool includeWeekends, int escalateWarningMinutes, bool warnEscalationOccurred);
        
        [OperationContract]
        [FaultContract(typeof (FaultException<BhNotFoundFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void DeleteWorkflowEscalation(string workflowGuidFrom, string workflowGuidTo);

        [OperationContract]
        [FaultContract(typeof(FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<WorkflowData> GetWorkflows(string matchingName, string matchingDescription, int locale);

        /// <summary>
        /// Declares no FaultContract, so clients get no typed fault detail from this operation.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        WorkflowData GetWorkflowInformation(string workflowGuid, int locale);

        [OperationContract]
        [FaultContract(typeof (FaultException<WorkflowDoesNotExistFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<GroupData> GetWorkflowGroupsAndUsers(string matchingName, string matchingDescription, int locale);


        [OperationContract]
        [FaultContract(typeof (FaultException<WorkflowDoesNotExistFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<FolderData> GetWorkflowDestinations(string matchingName, string matchingDescription, int locale);
       
        /// <summary>
        /// The order of the list passed in is the sort order being set.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (FaultException<WorkflowDoesNotExistFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UpdateWorkflowSortOrder(List<Guid> workflowSortOrder);
   
        /// <summary>
        /// The default of 0 for locale helps only C# callers of this interface; it is not part of
        /// the WCF contract, so callers through a generated proxy must pass a value.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (FaultException<BhErrorCodeFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<WorkflowStepType> GetAvailableWorkflowStepTypes(int locale = 0);

        [OperationContract]
        [FaultContract(typeof (FaultException<WorkflowDoesNotExistFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        Guid GetTypeOfWorkflowStep(Guid workflowGuid, Guid workFlowStep);

        [OperationContract]
        [FaultContract(typeof (FaultException<WorkflowDoesNotExistFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        bool IsDestinationAuthorsFolder(Guid destinationGuid);

        /// <summary>
        /// DuplicateFault is declared because the step type is registered under an id the caller
        /// supplies.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (FaultException<DuplicateFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void AddStepType(Guid stepTypeGuid, string stepTypeName, Guid iconGuid, List<TalraLio.Core.WCF.DataTypes.Workflow.WorkflowStepOptionType> optionTypes);

        [OperationContract]
        [FaultContract(typeof (FaultException<BhOperationViolatedPreconditionFault>))]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        List<WorkflowStepOption> GetWorkflowStepOptions(Guid workflowId, Guid workflowStepId);

        /// <summary>
        /// Has no TransactionFlow attribute, so a caller's transaction is not flowed into it, and
        /// it declares no fault type.
        /// </summary>
        [OperationContract]
        List<TaskEscalationData> GetTasksThatCanEscalate();

        /// <summary>
        /// Flows the caller's transaction, so an indicator change can be committed together with
        /// the caller's other work.
        /// </summary>
        [OperationContract]
        [TransactionFlow(TransactionFlowOption.Allowed)]
        void UpdateTaskEscalateIndicator(Guid taskGuid, EscalateIndicator escalateIndicator);
    }
}
