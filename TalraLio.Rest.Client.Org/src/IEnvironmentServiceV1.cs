using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Rest.Client.Org.Models;
using JetBrains.Annotations;
using Refit;

namespace TalraLio.Rest.Client.Org
{
    /// <summary>
    /// Manages microservice and application environment (dev,test,prod) metadata.
    /// </summary>
    [PublicAPI]
    public interface IEnvironmentServiceV1 : IApiContract
    {
        /// <summary>The HttpClient the Refit client sends with (018 disposes it after the one-off endpoint lookup).</summary>
        System.Net.Http.HttpClient Client { get; }

        /// <summary>
        /// Get application settings for Hub application.
        /// </summary>
        /// <param name="cancellationToken">The cancellationToken for forwarding timeout from the client to server.</param>
        /// <returns>Hub application's application settings.</returns>
        [Get("/org/v1/environment/applications/hub/settings")]
        [Headers("Accept: application/json, application/problem+json", "Authorization: Bearer")]
        Task<IApiResponse<Dictionary<string, string>>>
            GetApplicationSettings(CancellationToken cancellationToken = default);

        /// <summary>
        /// Get Environment Services
        /// </summary>
        /// <param name="cancellationToken">The cancellationToken for forwarding timeout from the client to server.</param>
        /// <returns>The environment service info.</returns>
        [Get("/org/v1/environment/services")]
        [Headers("Accept: application/json, application/problem+json")]
        Task<IApiResponse<Dictionary<string, ServiceEndpoint>>> GetEnvironmentServices(
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Verify application version compatibility.
        /// </summary>
        /// <param name="channel">The application channel.</param>
        /// <param name="semVer">The application version.</param>
        /// <param name="cancellationToken">The cancellationToken for forwarding timeout from the client to server.</param>
        /// <returns>The results as http response.</returns>
        [Head("/org/v1/environment/applications/hub/channels/{channel}/{semVer}")]
        Task<IApiResponse> VerifyAppVersionCompatibility(string channel, string semVer,
            CancellationToken cancellationToken = default);
    }
}
