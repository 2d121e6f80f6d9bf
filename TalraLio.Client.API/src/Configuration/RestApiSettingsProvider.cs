/*
 * Gives REST API clients their base address and timeout, choosing between the configured API
 * gateway and the service registry address. The service endpoints come from the environment
 * service on first need and are cached in one dictionary shared by GetBaseAddress and
 * GetServiceEndpoints. The lock makes sure only one caller fetches the endpoints. The registry
 * address and the task service flag are computed lazily on first access.
 */
using TalraLio.Client.API.Extensions;
using TalraLio.Client.API.Logging;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Core;
using TalraLio.Rest.Client.Common;
using TalraLio.Rest.Client.Files;
using TalraLio.Rest.Client.Org;
using TalraLio.Rest.Client.Org.Models;
using TalraLio.Rest.Client.ServiceRegistry;
using TalraLio.Rest.Client.Common.Contracts;
using TalraLio.Client.Common.Configuration;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Configuration
{
    class RestApiSettingsProvider : IRestApiSettingsProvider
    {
        readonly IBasicApiClientFactory _clientFactory;

        readonly Uri _gatewayAddress;
        readonly Lazy<Uri> _serviceRegistryAddress;
        readonly Lazy<bool> _isRestTaskService;
        readonly ILogger _logger;
        readonly object _lockObj = new object();

        Dictionary<string, ServiceEndpoint> _cachedEndpoints;

        public static readonly TimeSpan ExtendedTimeout = TimeSpan.FromMinutes(10);

        public RestApiSettingsProvider(
            IBasicApiClientFactory clientFactory,
            IConfigEditor configEditor,
            ILogger logger,
            Lazy<IUserSettingsService> settingsServiceLazy)
        {
            string url = configEditor.GetAppSetting("ApiGatewayBaseAddress")?.TrimEnd('/');

            if (url == null)
            {
                throw new ArgumentNullException("gatewayUrl", "API Gateway base address is not configured.");
            }

            _logger = logger;
            _clientFactory = clientFactory;
            _gatewayAddress = new Uri(url);

            // Reading this first triggers the endpoint fetch, so it fails if the environment
            // service is unreachable.
            _serviceRegistryAddress = new Lazy<Uri>(() => GetBaseAddress("ServiceRegistry"));

            _isRestTaskService = new Lazy<bool>(() =>
            {
                // Enabled only if the config flag (default true) is on and the user's client
                // settings do not turn it off; a null user setting counts as true.
                return configEditor.GetAppSetting("RestApi:TaskService:Enabled", true)
                    ? settingsServiceLazy.Value.GetClientSettings(true).RestTaskService ?? true
                    : false;
            });
        }

        public bool IsRestTaskService => _isRestTaskService.Value;

        private Uri GetBaseAddress(string keyName)
        {
            // The cache is read without the lock as a fast path; GetEndpoints checks it again
            // under the lock.
            var endpoints = _cachedEndpoints ?? GetEndpoints();

            if (!endpoints.TryGetValue(keyName, out var endpoint) ||
                string.IsNullOrEmpty(endpoint.Url))
            {
                // An absent key and an empty URL raise the same error.
                throw new ApiException($"The service setting '{keyName}' is not configured or is empty.");
            }

            return new Uri(endpoint.Url.TrimEnd('/'));
        }

        public ApiClientSetting Get(Type type)
        {
            var settings = new ApiClientSetting();

            if (type == typeof(IServiceRegistryServiceV1))
            {
                settings.BaseAddress = _serviceRegistryAddress.Value;
            }
            else
            {
                settings.BaseAddress = _gatewayAddress;
                if (type == typeof(IFileServiceV1))
                {
                    // File service calls get a 10 minute timeout; every other client keeps the
                    // setting's default.
                    settings.Timeout = ExtendedTimeout;
                }
            }

            return settings;
        }

        public Task<Dictionary<string, ServiceEndpoint>> GetServiceEndpoints() =>
            Task.FromResult(_cachedEndpoints ?? GetEndpoints());

        private Dictionary<string, ServiceEndpoint> GetEndpoints()
        {
            lock (_lockObj)
            {
                if (_cachedEndpoints != null)
                {
                    return _cachedEndpoints;
                }

                var endpointClient = _clientFactory.Create<IEnvironmentServiceV1>();

                try
                {
                    // Blocks on the async call while holding the lock, so concurrent first callers
                    // wait for this single fetch.
                    using var response = endpointClient.GetEnvironmentServices().ConfigureAwait(false).GetAwaiter().GetResult();

                    response.VerifySuccess(_logger,
                        () => (ErrorCode.FileNotFound, "Unable to retrieve Environment configuration."));

                    // The gateway entry is added through the collection initializer's Add, so it
                    // throws if the response already contains that key.
                    _cachedEndpoints = new Dictionary<string, ServiceEndpoint>(response.Content)
                    {
                        { "ApiGatewayBaseAddress", new ServiceEndpoint { Url = _gatewayAddress.AbsoluteUri } }
                    };
                }
                finally
                {
                    // The client is disposed whether the fetch succeeds or throws.
                    endpointClient.Client?.Dispose();
                }

                return _cachedEndpoints;
            }
        }
    }
}
