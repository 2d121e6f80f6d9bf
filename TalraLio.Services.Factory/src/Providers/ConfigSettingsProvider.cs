using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Security;
using TalraLio.Core;
using TalraLio.Client.Common.Configuration;
using TalraLio.Services.Common.Configuration;
using TalraLio.Services.Common.Interfaces;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory.Interfaces;

namespace TalraLio.Services.Factory.Providers {
    /// <summary>
    ///     Default implementation that sources configuration settings from the appSettings or DefaultSettings within the
    ///     solution configuration file.
    /// </summary>
    public abstract class ConfigSettingsProvider : SettingsProvider {
        /// <summary>
        ///     Dictionary of data sources defined within the serviceConfiguration section of the current executing solution.
        /// </summary>
        private readonly IDictionary<string, bool> _configurationSources;

        /// <summary>
        ///     Default connection pool settings.
        /// </summary>
        private readonly ConnectionPoolSettings _defaultPoolSettings;

        /// <summary>
        ///     Dictionary of connection pools, keyed by endpoint name.
        /// </summary>
        private readonly IDictionary<string, ConnectionPoolSettings> _connectionPools;

        /// <summary>
        ///     A helper instance that reads and updates settings in the application configuration file.
        /// </summary>
        protected readonly IConfigEditor _configEditor;

        /// <summary>
        ///     Endpoint name resolver used to obtain config settings for collaborating service endpoints.
        /// </summary>
        protected readonly IServiceResolver _serviceResolver;

        /// <summary>
        /// Pool limits and per-endpoint config flags are read once here, so later edits to the
        /// configuration file are not picked up by this instance.
        /// </summary>
        protected ConfigSettingsProvider(IConfigEditor configEditor, IServiceResolver serviceResolver) : base(serviceResolver) {
            _configEditor = configEditor;
            _serviceResolver = serviceResolver;

            _defaultPoolSettings = new ConnectionPoolSettings();
            _connectionPools = new Dictionary<string, ConnectionPoolSettings>();
            _configurationSources = new Dictionary<string, bool>();

            // A missing section, or one of another type, leaves defaults in place: pool settings
            // keep the values of a bare ConnectionPoolSettings and no endpoint overrides the
            // UseConfigurationFile flag.
            var servicesConfiguration = configEditor.GetSection("serviceConfiguration") as ServicesConfigurationSection;
            ConnectionPoolCollection connectionPools = servicesConfiguration?.ConnectionPoolsElement;
            if (connectionPools != null) {
                _defaultPoolSettings.MaxSize = connectionPools.DefaultMaxSize;
                _defaultPoolSettings.Timeout = connectionPools.DefaultTimeout;

                foreach (ConnectionPoolElement element in connectionPools) {
                    // Add throws on a repeated pool name, so two pool elements with the same name
                    // make construction fail.
                    _connectionPools.Add(element.Name,
                        new ConnectionPoolSettings {
                            Name = element.Name,
                            MaxSize = element.MaxSize,
                            Timeout = element.Timeout
                        });
                }
            }
            ServiceCollection services = servicesConfiguration?.ServicesElement;
            if (services != null) {
                foreach (ServiceElement element in services) {
                    // As with pools, a service name listed twice throws here.
                    _configurationSources.Add(element.Name, element.UseConfig);
                }
            }
        }

        /// <summary>
        ///     Works out what the service <see>
        ///         <cref>Uri</cref>
        ///     </see>
        ///     is based on the type of service. The value is taken from application configuration.
        /// </summary>
        /// <param name="serviceType">Type of service.</param>
        /// <returns>The <see cref="Uri" /> for the service type.</returns>
        public override Uri GetServiceHostAddress(Type serviceType) {
            string serviceAddress = null;
            if (serviceType == typeof(IWSTrustChannelContract)) {
                serviceAddress = _configEditor.GetAppSetting(ConfigSettings.StsAddress);
                if (serviceAddress != null && !serviceAddress.EndsWith("/")) {
                    serviceAddress = serviceAddress + "/";
                }
            }
            else if (serviceType == typeof(IFileService3)) {
                string fileServiceBrokerAddress = _configEditor.GetAppSetting(ConfigSettings.FileServiceBrokerAddress);
                // A blank or whitespace-only file broker address falls back to the general
                // services address.
                if (string.IsNullOrWhiteSpace(fileServiceBrokerAddress)) {
                    serviceAddress = _configEditor.GetAppSetting(GetServicesAppSetting());
                }
                else {
                    serviceAddress = fileServiceBrokerAddress;
                }
            }
            else {
                serviceAddress = _configEditor.GetAppSetting(GetServicesAppSetting());
            }

            // No configured address yields null rather than an exception; a value that is not an
            // absolute URI still throws from the Uri constructor.
            return serviceAddress != null ? new Uri(serviceAddress) : null;
        }

        /// <summary>
        /// Subclasses override this to point non-STS services at a different app setting key.
        /// </summary>
        protected virtual string GetServicesAppSetting() {
            return ConfigSettings.BrokerAddress;
        }

        /// <inheritdoc />
        public override bool CheckCertificate => _configEditor.GetAppSetting(ConfigSettings.PerformRevocationCheck, false);

        /// <inheritdoc />
        public override bool UseChainTrust => _configEditor.GetAppSetting(ConfigSettings.UseChainTrust, true);

        /// <inheritdoc />
        public override int ConnectionBufferSize => _configEditor.GetAppSetting(ConfigSettings.ConnectionBufferSize, TalraLioBinding.DefaultConnectionBufferSizeInBytes);

        /// <inheritdoc />
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        protected override void ConfigureServiceSettings(Type serviceType, ServiceSettings settings) {
            string endpointName = _serviceResolver.GetEndpointName(serviceType);
            if (endpointName != null) {
                // Endpoints not listed in the services section leave UseConfigurationFile as the
                // caller set it.
                if (_configurationSources.ContainsKey(endpointName)) {
                    settings.UseConfigurationFile = _configurationSources[endpointName];
                }

                // Endpoints with no named pool get the defaults; the copy below takes the endpoint
                // name because the default pool has no name of its own.
                ConnectionPoolSettings poolSettings = _defaultPoolSettings;
                if (_connectionPools.ContainsKey(endpointName)) {
                    poolSettings = _connectionPools[endpointName];
                }
                if (poolSettings != null) {
                    // A fresh instance is built so callers changing their settings never alter the
                    // shared cached pool objects.
                    settings.ConnectionPoolSettings = new ConnectionPoolSettings {
                        Name = poolSettings.Name ?? endpointName,
                        MaxSize = poolSettings.MaxSize,
                        Timeout = poolSettings.Timeout
                    };
                }
            }
        }
    }
}
