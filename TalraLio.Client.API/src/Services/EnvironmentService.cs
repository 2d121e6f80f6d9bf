using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Rest.Client.Org.Models;

namespace TalraLio.Client.API.Services
{
    /// <summary>
    /// Handles the retrieving of the environments service endpoints from the server.
    /// </summary>
    public class EnvironmentService : IEnvironmentService
    {
        private readonly IEnvironmentWorker _environmentWorker;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnvironmentService"/> class.
        /// </summary>
        /// <param name="environmentWorker">
        ///     Environment worker for handling the HTTP requests.
        /// </param>
        public EnvironmentService(IEnvironmentWorker environmentWorker) => _environmentWorker = environmentWorker;

        /// <summary>
        /// Gets all the environment endpoints. 
        /// </summary>
        /// <returns>
        /// All endpoints from the environment.
        /// </returns>
        public async Task<Dictionary<string, ServiceEndpoint>> GetEnvironmentServices()
        {
            // Returns the worker's dictionary as given, with no copy or filtering.
            return await _environmentWorker.GetEnvironmentServicesAsync();
        }

        /// <summary>
        /// Gets the environment endpoint for the specified service. 
        /// </summary>
        /// <returns>
        /// The endpoint of the service, or null if it is not found.
        /// </returns>
        public async Task<ServiceEndpoint> GetEndpointAsync(string serviceId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Checked before any request, so an invalid id never reaches the worker.
            if (string.IsNullOrEmpty(serviceId))
            {
                throw new ArgumentException("serviceId cannot be null or empty.", nameof(serviceId));
            }
            // The full service map is fetched on each call. The cancellation token is not passed
            // to the worker.
            var dict = await _environmentWorker.GetEnvironmentServicesAsync().ConfigureAwait(false);
            ServiceEndpoint endpoint;
            // The return value is ignored. A missing key leaves endpoint at its default null,
            // which is the documented not-found result.
            dict.TryGetValue(serviceId, out endpoint);
            return endpoint;
        }

        /// <summary>
        /// Gets the endpoint for the identity provider.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// The endpoint for the identity provider.
        /// </returns>
        public async Task<ServiceEndpoint> GetIdentityProviderAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            // The lookup key is case sensitive if the worker's dictionary uses the default
            // comparer.
            return await GetEndpointAsync("IdentityProvider", cancellationToken);
        }

        /// <summary>
        /// Verifies if client version is compatible with environment version.
        /// </summary>
        /// <param name="channel">
        /// Channel for client application.
        /// </param>
        /// <param name="semVer">
        /// Version of client application in a semantic versioning format.
        /// </param>
        /// <param name="cancellationToken">
        /// The cancellation token.
        /// </param>
        /// <returns>
        /// <c>True</c> if client version is compatible, <c>False</c> otherwise.
        /// </returns>
        public async Task<bool> VerifyVersionCompatibilityAsync(string channel, string semVer, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                return await _environmentWorker.VerifyVersionCompatibilityAsync(channel, semVer, cancellationToken);
            }
            catch (Exception ex) when (!(ex is ApiException))
            {
                throw new ApiException("Failed to verify version compatibility.", ex);
            }
        }
    }
}
