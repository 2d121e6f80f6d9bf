/*
 * Declares asynchronous workflow lookups on top of IWorkerBase for the data-layer and client
 * workflow models: a filtered list, one workflow, one step and a step's states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Logging;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Tasks;
using TalraLio.Rest.Client.Tasks.Models.Workflow;
using TalraLio.Rest.Client.Tasks.Queries;

namespace TalraLio.Client.API.Services.Workers.Interfaces
{
    /// <summary>
    /// The public surface of <see cref="WorkflowWorker"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    internal interface IWorkflowWorker : IWorkerBase<Data.Model.Workflow, Model.Workflow>
    {
        Task<QueryResult<Model.Workflow>> GetWorkflowsAsync(FilteredQueryParameters workflowSearchParams);
        Task<Model.Workflow> GetWorkflowAsync(Guid workflowId);
        /// <summary>
        /// authorId is nullable, so a step can be asked for with or without an author.
        /// </summary>
        Task<Model.WorkflowStep> GetWorkflowStepAsync(Guid workflowId, Guid workflowStepId, Guid? authorId);
        /// <summary>
        /// Returns a Task like the others despite lacking the Async suffix, so it must be awaited.
        /// </summary>
        Task<IEnumerable<TalraLio.Client.API.Model.WorkflowState>> GetWorkflowStepStates(Guid workflowId, Guid workflowStepId, Guid? authorId);
    }
}
