/*
 * Declares a Refit client that reads workflows, as a filtered list or singly by id, with the
 * interface-level headers on each call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Tasks.Queries;
using JetBrains.Annotations;
using Refit;
using TalraLio.Rest.Client.Tasks.Models.Workflow;

namespace TalraLio.Rest.Client.Tasks
{
    /// <summary>
    /// Workflows.
    /// </summary>
    [PublicAPI]
    [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
    public interface IWorkflowServiceV1 : IApiContract
    {
        /// <summary>
        /// The query object's properties become the query string; a null acceptLanguage may be
        /// passed.
        /// </summary>
        [Get("/tasks/v1/workflows")]
        Task<IApiResponse<ICollection<Workflow>>> GetWorkflows(FilteredQueryParameters queryParameters,
            [Header("Accept-Language")] string acceptLanguage = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Reads one workflow, by the Guid in the path.
        /// </summary>
        [Get("/tasks/v1/workflows/{id}")]
        Task<IApiResponse<Workflow>> GetWorkflow(Guid id, CancellationToken cancellationToken = default);
    }
}
