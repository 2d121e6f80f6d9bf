/*
 * Declares a Refit client that reads task priorities, either as a filtered list or one at a time
 * by id, with the interface-level headers on each call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Tasks.Queries;
using JetBrains.Annotations;
using Refit;
using TalraLio.Rest.Client.Tasks.Models.Priority;

namespace TalraLio.Rest.Client.Tasks
{
    /// <summary>
    /// Task priorities.
    /// </summary>
    [PublicAPI]
    [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
    public interface IPriorityServiceV1 : IApiContract
    {
        /// <summary>
        /// The query object's properties become the query string; acceptLanguage is optional.
        /// </summary>
        [Get("/tasks/v1/priorities")]
        Task<IApiResponse<ICollection<Priority>>> GetPriorities(FilteredQueryParameters queryParameters,
            [Header("Accept-Language")] string acceptLanguage = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Reads one priority, by the Guid in the path.
        /// </summary>
        [Get("/tasks/v1/priorities/{id}")]
        Task<IApiResponse<Priority>> GetPriority(Guid id, CancellationToken cancellationToken = default);
    }
}
