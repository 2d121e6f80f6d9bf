using System;
using TalraLio.Client.API.Configuration;

namespace TalraLio.Client.API.Comms.Session.SignalR
{
    /// <summary>
    /// The sync hub's url: the 'Sync' entry of the environment's service endpoints (read once by
    /// the REST settings provider from the server the client is configured for).
    /// </summary>
    internal class SyncUrlProvider : ISyncUrlProvider
    {
        public const string SyncServiceName = "Sync";

        private readonly IRestApiSettingsProvider _settingsProvider;

        public SyncUrlProvider(IRestApiSettingsProvider settingsProvider)
        {
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
        }

        public string GetSyncUrl()
        {
            var endpoints = _settingsProvider.GetServiceEndpoints().ConfigureAwait(false).GetAwaiter().GetResult();

            if (endpoints == null || !endpoints.TryGetValue(SyncServiceName, out var endpoint) || string.IsNullOrEmpty(endpoint?.Url))
            {
                throw new ApiException(TalraLio.Core.ErrorCode.ServerUnavailable, "The environment names no sync service.");
            }

            return endpoint.Url;
        }
    }
}
