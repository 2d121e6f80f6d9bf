using TalraLio.Client.API.Model;
using TalraLio.Rest.Client.Tasks.Queries;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Services.Interfaces
{
    /// <summary>
    /// Reads workflows, their steps and the states reachable from a step.
    /// </summary>
    public interface IWorkflowService : IClientService
    {
        Task<QueryResult<Workflow>> GetWorkflowsAsync(FilteredQueryParameters workflowSearchParams);

        Task<Workflow> GetWorkflowAsync(Guid workflowId);

        /// <summary>
        /// Get a WorkflowStep from the server filtered out with the author id and authorizations
        /// </summary>
        /// <param name="authorId">Allows for filtering authorizations</param>
        Task<WorkflowStep> GetWorkflowStepAsync(Guid workflowId, Guid workflowStepId, Guid? authorId);

        /// <summary>
        /// Get the possible transitions from the current state
        /// </summary>
        Task<IEnumerable<WorkflowState>> GetWorkflowStepStatesAsync(Guid workflowId, Guid workflowStepId, Guid? authorId);
    }
}
