/*
 * Reads the API gateway base address from app settings on first access, trims any trailing slash
 * and caches it as a Uri; a missing or blank setting throws ConfigurationErrorsException at that
 * first access, not at construction.
 */
using TalraLio.Client.Common.Configuration;
using System;
using System.Configuration;

namespace TalraLio.Client.API.Configuration
{
    class ServiceAddressProvider : IServiceAddressProvider
    {
        readonly IConfigEditor _configEditor;
        readonly Lazy<Uri> _apiGatewayBaseAddressLazy;

        public ServiceAddressProvider(
            IConfigEditor configEditor)
        {
            _configEditor = configEditor;

            _apiGatewayBaseAddressLazy = new Lazy<Uri>(() => GetBaseAddressFromAppSettings("ApiGatewayBaseAddress"));
        }

        public Uri ApiGatewayBaseAddress => _apiGatewayBaseAddressLazy.Value;

        private Uri GetBaseAddressFromAppSettings(string keyName)
        {
            string address = _configEditor.GetAppSetting(keyName)?.TrimEnd('/');

            // A whitespace-only value is rejected as well, not just null or empty.
            if (string.IsNullOrWhiteSpace(address))
            {
                throw new ConfigurationErrorsException($"The service setting '{keyName}' is not configured or is empty.");
            }

            return new Uri(address);
        }
    }
}
