/*
 * Asks the service registry whether this client's build is compatible and turns the reply into one
 * of three results. Each call builds a fresh manifest, sends it with its name through a lazily
 * created registry client, and reads only the status code. Every exception, cancellation included,
 * is logged and reported as Unable, so failures reach the caller as a result rather than as an
 * exception.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Models;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.ServiceRegistry;

namespace TalraLio.Client.API.Services.Workers
{
    /// <summary>
    /// Sends the client's manifest to the service registry and sorts the answer into three results.
    /// </summary>
    internal class VersionCompatibilityServiceWorker : IVersionCompatibilityServiceWorker
    {
        private readonly Lazy<IServiceRegistryServiceV1> _lazyServiceRegistryService;
        private readonly IServiceRegistryManifestGenerator _serviceRegistryManifestGenerator;
        private readonly ILogger _logger;

        public VersionCompatibilityServiceWorker(
            IServiceRegistryManifestGenerator serviceRegistryManifestGenerator,
            IApiClientFactory<IServiceRegistryServiceV1> serviceFactory,
            ILogger logger)
        {
            if (serviceFactory == null) throw new ArgumentNullException(nameof(serviceFactory));
            // The client is created on the first check, not during construction. Lazy's default
            // mode creates it only once, even when checks start at the same time.
            _lazyServiceRegistryService = new Lazy<IServiceRegistryServiceV1>(serviceFactory.Create);
            _serviceRegistryManifestGenerator = serviceRegistryManifestGenerator ?? throw new ArgumentNullException(nameof(serviceRegistryManifestGenerator));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// If cancelling this token makes the call throw, the catch below turns that into Unable
        /// instead of passing the cancellation on.
        /// </summary>
        public async Task<CompatibilityCheckResult> IsClientCompatibleAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                // The manifest is generated inside the try, so a generator failure also ends as
                // Unable.
                var serviceRegistryManifest = _serviceRegistryManifestGenerator.GenerateServiceRegistryManifest();
                using (var response =
                    await _lazyServiceRegistryService.Value.VerifyCompatibility(
                        serviceRegistryManifest.Name,
                        serviceRegistryManifest,
                        cancellationToken: cancellationToken))
                {
                    // 304 means the registry accepts this manifest as it is.
                    if (response.StatusCode == HttpStatusCode.NotModified)
                    {
                        return CompatibilityCheckResult.Passed;
                    }

                    // 400 means the registry rejected this client as incompatible.
                    if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        // Content is read only when Error is a Refit.ApiException. For any other
                        // error, or none, the log shows null content.
                        _logger.Error("Compatibility check rejected, status code {0}, content {1}",
                            response.StatusCode, (response.Error as Refit.ApiException)?.Content);
                        return CompatibilityCheckResult.Failed;
                    }

                    _logger.Error("Unable to complete compatibility check, status code {0}, content {1}",
                        response.StatusCode, (response.Error as Refit.ApiException)?.Content);
                    // Any other status, including 200, counts as "Unable" rather than passed.
                    return CompatibilityCheckResult.Unable;
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, "Compatibility check failed.");
                return CompatibilityCheckResult.Unable;
            }
        }
    }
}
