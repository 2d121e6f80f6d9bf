using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Tasks.Queries;
using JetBrains.Annotations;
using Refit;

namespace TalraLio.Rest.Client.Tasks
{
    /// <summary>
    /// The sync session of a client connection.
    /// </summary>
    [PublicAPI]
    [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
    public interface ISyncServiceV1 : IApiContract
    {
        /// <summary>Keep the sync session of the given connection alive.</summary>
        [Put("/sync/v1/sessions/{connectionId}")]
        Task<IApiResponse> ExtendSession(string connectionId, CancellationToken cancellationToken = default);
    }
}
