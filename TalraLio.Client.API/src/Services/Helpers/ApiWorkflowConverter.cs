/*
 * Maps a service workflow tree into two parallel shapes, a local API model and a data model, each
 * built top-down: the workflow method walks its steps and the step method walks its options,
 * passing the ids known at each level down. The two chains never call each other. A null step or
 * option list becomes an empty list, so consumers can iterate the results without null checks.
 */
using System;
using System.Linq;
using TalraLio.Client.API.Model;
using DataWorkflow = TalraLio.Client.API.Data.Model.Workflow;
using DataWorkflowStep = TalraLio.Client.API.Data.Model.WorkflowStep;
using DataWorkflowStepState = TalraLio.Client.API.Data.Model.WorkflowStepState;
using ApiWorkflow = TalraLio.Rest.Client.Tasks.Models.Workflow.Workflow;
using ApiWorkflowStep = TalraLio.Rest.Client.Tasks.Models.Workflow.WorkflowStep;
using ApiWorkflowStepOption = TalraLio.Rest.Client.Tasks.Models.Workflow.WorkflowStepOption;

namespace TalraLio.Client.API.Services.Helpers
{
    /// <summary>
    /// Converts service workflows into both the local API model and the data model, carrying the
    /// workflow and step ids down into every child.
    /// </summary>
    internal class ApiWorkflowConverter : IApiWorkflowConverter
    {
        public Workflow ToApiModel(ApiWorkflow workflow)
        {
            // Steps keep the service order; for example, a workflow with three steps where the
            // second has null StepOptions gives three WorkflowStep entries, the second with an
            // empty WorkflowStates list.
            return new Workflow
            {
                Id = workflow.Id,
                Name = workflow.Name,
                Description = workflow.Description,
                Caption = workflow.Caption,
                SortOrder = workflow.SortOrder,
                IconId = workflow.IconId,
                WorkflowSteps = workflow.Steps?.Select(x => ToApiModel(workflow.Id, x)).ToList() ?? [],
            };
        }

        /// <summary>
        /// The step carries its parent workflow id, since the service step does not hold it.
        /// </summary>
        public WorkflowStep ToApiModel(Guid workflowId, ApiWorkflowStep step)
        {
            // The service step Id becomes StepId and is also handed, with workflowId, to each
            // option conversion, so every state knows both of its parents.
            return new WorkflowStep
            {
                StepId = step.Id,
                WorkflowId = workflowId,
                DisplayName = step.Name,
                IsInitial = step.IsInitialStep,
                WorkflowStates = step.StepOptions?.Select(x => ToApiModel(workflowId, step.Id, x)).ToList() ?? [],
            };
        }

        /// <summary>
        /// Nothing here checks that the given ids belong together, so a caller using this overload
        /// directly must pass the ids of the option's real step and workflow.
        /// </summary>
        public WorkflowState ToApiModel(Guid workflowId, Guid workflowStepId, ApiWorkflowStepOption option)
        {
            return new WorkflowState
            {
                StateId = option.Id,
                StepId = workflowStepId,
                WorkflowId = workflowId,
                SortOrder = option.SortOrder,
                DisplayName = option.Name,
            };
        }

        /// <summary>
        /// Mirrors the API model conversion but without names on steps and states, which the data
        /// model does not hold.
        /// </summary>
        public DataWorkflow ToDataModel(ApiWorkflow workflow)
        {
            // This calls the data step overload rather than the API one, so no API model objects
            // are built on this path.
            return new DataWorkflow
            {
                Id = workflow.Id,
                Name = workflow.Name,
                Description = workflow.Description,
                Caption = workflow.Caption,
                SortOrder = workflow.SortOrder,
                IconId = workflow.IconId,
                WorkflowSteps = workflow.Steps?.Select(x => ToDataModel(workflow.Id, x)).ToList() ?? []
            };
        }

        public DataWorkflowStep ToDataModel(Guid workflowId, ApiWorkflowStep apiWorkflowStep)
        {
            // As on the API path, a null StepOptions list becomes an empty WorkflowStepStates list
            // rather than null.
            return new DataWorkflowStep
            {
                WorkflowId = workflowId,
                StepId = apiWorkflowStep.Id,
                IsInitial = apiWorkflowStep.IsInitialStep,
                WorkflowStepStates = apiWorkflowStep.StepOptions?.Select(x => ToDataModel(workflowId, apiWorkflowStep.Id, x)).ToList() ?? []
            };
        }

        public DataWorkflowStepState ToDataModel(Guid workflowId, Guid workflowStepId,
            ApiWorkflowStepOption option)
        {
            // Only the option's Id and SortOrder are copied; SortOrder is what keeps states
            // orderable once the name is gone.
            return new DataWorkflowStepState
            {
                WorkflowId = workflowId,
                StepId = workflowStepId,
                StateId = option.Id,
                SortOrder = option.SortOrder
            };
        }
    }
}
