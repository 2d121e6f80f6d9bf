/*
 * Declares a Refit client that reads clients and their matters. The ids are strings rather than
 * Guids and go into the path, and the list calls take filter parameters as the query string plus
 * an optional Accept-Language value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Tasks.Queries;
using JetBrains.Annotations;
using Refit;
using TalraLio.Rest.Client.Tasks.Models.Profile;

namespace TalraLio.Rest.Client.Tasks
{
    /// <summary>
    /// Profiling data: clients and their matters, keyed by the practice system's string ids.
    /// </summary>
    [PublicAPI]
    [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
    public interface IProfilingServiceV1 : IApiContract
    {
        /// <summary>
        /// Models.Profile.Client is qualified because, inside TalraLio.Rest.Client.Tasks, a bare
        /// Client would resolve to the TalraLio.Rest.Client namespace.
        /// </summary>
        [Get("/tasks/v1/clients/{id}")]
        Task<IApiResponse<Models.Profile.Client>> GetClient(string id, CancellationToken cancellationToken = default);

        /// <summary>
        /// A matter is addressed under its client, so both ids are needed.
        /// </summary>
        [Get("/tasks/v1/clients/{clientId}/matters/{matterId}")]
        Task<IApiResponse<Matter>> GetMatter(string clientId, string matterId, CancellationToken cancellationToken = default);

        [Get("/tasks/v1/clients")]
        Task<IApiResponse<ICollection<Models.Profile.Client>>> GetClients(FilteredQueryParameters filteredQueryParameters,
            [Header("Accept-Language")] string locale = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Lists the matters of one client.
        /// </summary>
        [Get("/tasks/v1/clients/{clientId}/matters")]
        Task<IApiResponse<ICollection<Matter>>> GetMatters(string clientId, FilteredQueryParameters filteredQueryParameters,
            [Header("Accept-Language")] string locale = null, CancellationToken cancellationToken = default);
    }
}
