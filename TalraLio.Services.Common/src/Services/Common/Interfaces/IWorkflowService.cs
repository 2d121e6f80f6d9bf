/*
 * Declares the workflow contract. It reads workflows for a user or for a search, the routing-rule
 * workflow for a task, a workflow's initial step, a user's work data, and step properties and
 * states. The aliases pin Task to the v2 model and the workflow types to the non-v2 Model.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Common.Model;
using TalraLio.Services.Common.Model.Search;
using TalraLio.Services.Common.Model.v2;

using Task = TalraLio.Services.Common.Model.v2.Task;
using Workflow = TalraLio.Services.Common.Model.Workflow;
using WorkData = TalraLio.Services.Common.Model.WorkData;
using WorkflowStepPropertyValue = TalraLio.Services.Common.Model.WorkflowStepPropertyValue;
using WorkflowStepState = TalraLio.Services.Common.Model.WorkflowStepState;

namespace TalraLio.Services.Common.Interfaces
{
	[ServiceContract(Namespace = Namespaces.Default)]
	public interface IWorkflowService
	{
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<Workflow> GetUserWorkflows(Guid userId);

		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		IEnumerable<Workflow> GetWorkflows(WorkflowSearchParams searchParameters, out int totalCount);

		/// <summary>
		/// Returns a nullable Guid, so callers must handle a null reply; GetInitialWorkflowStepId
		/// below does the same.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(ServiceFault))]
		Guid? GetRoutingRuleWorkflowId(Task task);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        Guid? GetInitialWorkflowStepId(Guid workflowId);

	    [OperationContract]
	    [FaultContract(typeof(ServiceFault))]
	    WorkData GetUserWorkData(Guid userId);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        bool PropertyExistsOnAllWorkflowSteps(Guid propertyId);

        /// <summary>
        /// Step properties are looked up by both workflow id and step id, while step states take
        /// only a step id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<WorkflowStepPropertyValue> GetWorkflowStepProperties(Guid workflowId, Guid workflowStepId);

        [OperationContract]
        [FaultContract(typeof(ServiceFault))]
        IEnumerable<WorkflowStepState> GetWorkflowStepStates(Guid stepId);
    }
}
