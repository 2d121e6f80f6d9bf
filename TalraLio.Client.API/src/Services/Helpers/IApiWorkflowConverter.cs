/*
 * Converts REST workflows into both API and data models at three levels: the workflow, one of its
 * steps, and a step option, which becomes a state.
 */
using System;
using AutoMapper;
using TalraLio.Client.API.Data.Model;
using TalraLio.Rest.Client.Tasks.Models.Workflow;
using RestApiClientModel = TalraLio.Rest.Client.Tasks.Models.Workflow;
using ApiModel = TalraLio.Client.API.Model;
using TalraLio.Rest.Client.Tasks;
using DataModel = TalraLio.Client.API.Data.Model;
namespace TalraLio.Client.API.Services.Helpers
{
 
    internal interface IApiWorkflowConverter
    {
        ApiModel.Workflow ToApiModel(TalraLio.Rest.Client.Tasks.Models.Workflow.Workflow workflow);
        /// <summary>
        /// Callers pass the owning workflow id for a step, and both workflow and step ids for an
        /// option.
        /// </summary>
        ApiModel.WorkflowStep ToApiModel(Guid workflowId, RestApiClientModel.WorkflowStep step);
        ApiModel.WorkflowState ToApiModel(Guid workflowId, Guid workflowStepId,  WorkflowStepOption option);
        DataModel.Workflow ToDataModel(TalraLio.Rest.Client.Tasks.Models.Workflow.Workflow workflow);
        DataModel.WorkflowStep ToDataModel(Guid workflowId, RestApiClientModel.WorkflowStep apiWorkflowStep);
        DataModel.WorkflowStepState ToDataModel(Guid workflowId, Guid workflowStepId, WorkflowStepOption option);

    }
}
