/*
 * Passes on service endpoints from the REST settings provider. It also asks the environment
 * service whether a client version on a given channel is compatible. The compatibility check
 * creates its own service client for each call and disposes it when done.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using TalraLio.Client.API.Configuration;
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Workers.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Org;
using TalraLio.Rest.Client.Org.Models;

namespace TalraLio.Client.API.Services.Workers
{
    internal class EnvironmentWorker: IEnvironmentWorker
    {
        private readonly IRestApiSettingsProvider _apiClientSettingsProvider;
        private readonly IBasicApiClientFactory _basicApiClientFactory;
        private readonly ILogger _logger;

        public EnvironmentWorker(
            IRestApiSettingsProvider settingProvider,
            ILogger logger,
            IBasicApiClientFactory basicApiClientFactory)
        {
            _apiClientSettingsProvider = settingProvider;
            _basicApiClientFactory = basicApiClientFactory;
            _logger = logger;
        }

        public async Task<Dictionary<string, ServiceEndpoint>> GetEnvironmentServicesAsync()
        {
            return await _apiClientSettingsProvider.GetServiceEndpoints();
        }

        public async Task<bool> VerifyVersionCompatibilityAsync(string channel, string semVer, CancellationToken cancellationToken = default)
        {
            // A new client is created for each call; the finally block below disposes it only if
            // it implements IDisposable.
            var service = _basicApiClientFactory.Create<IEnvironmentServiceV1>();
            try
            {
                using (var response = await service.VerifyAppVersionCompatibility(channel, semVer, cancellationToken))
                {
                    // StatusCode 403 represents incompatible version
                    if (response.StatusCode == HttpStatusCode.Forbidden)
                    {
                        return false;
                    }

                    // Any other status is passed to VerifySuccess with a fatal general error code.
                    // Reaching the final return true means the status was not 403 and that check
                    // did not reject it.
                    response.VerifySuccess(_logger, () => (ErrorCode.ERROR_API_GENERAL_FATAL, "Unable to check version compatibility."));
                }
            }
            finally
            {
                // Runs on every exit, including the early false return and exceptions from the
                // service call or the status check.
                if (service is IDisposable disposableService)
                {
                    disposableService.Dispose();
                }
            }

            return true;
        }
    }
}
