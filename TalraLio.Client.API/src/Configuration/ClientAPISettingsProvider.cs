/*
 * Builds WCF client settings for each service type from the "serviceConfiguration" section, app
 * settings and an environment service lookup. The constructor reads connection pool sizes and
 * per-service configuration-file flags into dictionaries once. GetClientCredentials,
 * GetServiceHostAddress and ConfigureServiceSettings then look up those dictionaries, or resolve
 * dependencies on demand, each time the base class asks for a service's settings. The token
 * provider and environment service come from the container lazily, so they are resolved only on
 * first use and not during construction.
 */
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Configuration;
using TalraLio.Services.Common.Behaviours;
using TalraLio.Services.Common.Configuration;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Factory;
using TalraLio.Services.Factory.Credentials;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Providers;
using TalraLio.WcfServices;
using Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.API.Configuration
{
    public class ClientAPISettingsProvider : SettingsProvider
    {
        readonly AuthenticationType _authenticationType = AuthenticationType.WCFSTS;

        readonly Lazy<ISecurityTokenProvider> _securityTokenProvider;
        protected readonly IConfigEditor _configEditor;
        protected readonly IServiceResolver _serviceResolver;
        private readonly IDictionary<string, bool> _configurationSources;
        private readonly ConnectionPoolSettings _defaultPoolSettings;
        private readonly IDictionary<string, ConnectionPoolSettings> _connectionPools;
        private readonly Lazy<IEnvironmentService> _environmentService;
        private readonly ILoggerService _logger;

        public override AuthenticationType AuthenticationType => _authenticationType;

        public ClientAPISettingsProvider(IUnityContainer container, IConfigEditor configEditor, IServiceResolver serviceResolver, ILoggerService logger)
            : base(serviceResolver)
        {
            // Resolution is deferred, so the container only has to supply these when a federated
            // credential or a broker URL is first needed; the ISession must be resolvable by then.
            _securityTokenProvider = new Lazy<ISecurityTokenProvider>(() => container.Resolve<ISecurityTokenProvider>());
            _environmentService = new Lazy<IEnvironmentService>(() =>
                container.Resolve<IClientServiceFactory>()
                    .CreateService<IEnvironmentService>(container.Resolve<ISession>().SessionInfo));

            _logger = logger;
            _configEditor = configEditor;
            _serviceResolver = serviceResolver;

            _defaultPoolSettings = new ConnectionPoolSettings();
            _connectionPools = new Dictionary<string, ConnectionPoolSettings>();
            _configurationSources = new Dictionary<string, bool>();

            var serviceConfigurationSection = configEditor.GetSection("serviceConfiguration") as ServicesConfigurationSection;

            // A missing or mistyped section leaves both collections null, so the provider keeps
            // the empty dictionaries and the default pool settings.
            ConnectionPoolCollection connectionPoolCollection = serviceConfigurationSection != null ? serviceConfigurationSection.ConnectionPoolsElement : null;
            ServiceCollection serviceCollection = serviceConfigurationSection != null ? serviceConfigurationSection.ServicesElement : null;

            if (connectionPoolCollection != null)
            {
                _defaultPoolSettings.MaxSize = connectionPoolCollection.DefaultMaxSize;
                _defaultPoolSettings.Timeout = connectionPoolCollection.DefaultTimeout;

                foreach (ConnectionPoolElement connectionPoolElement in connectionPoolCollection)
                {
                    // Dictionary.Add throws ArgumentException if two pool elements share a name.
                    _connectionPools.Add(connectionPoolElement.Name, new ConnectionPoolSettings
                    {
                        Name = connectionPoolElement.Name,
                        MaxSize = connectionPoolElement.MaxSize,
                        Timeout = connectionPoolElement.Timeout
                    });
                }
            }

            if (serviceCollection != null)
            {
                foreach (ServiceElement serviceElement in serviceCollection)
                {
                    // A duplicate service name also makes Add throw, so the constructor fails.
                    _configurationSources.Add(serviceElement.Name, serviceElement.UseConfig);
                }
            }

            // The OpenID Connect flag defaults to false when the setting is absent.
            _useBearerTokens = _configEditor.GetAppSetting(ConfigSettings.UseOpenIdConnect, false);
        }

        public override ClientCredentials GetClientCredentials(Type serviceType)
        {
            // These three contracts keep the base class credentials; every other service type gets
            // federated credentials backed by the token provider.
            if (serviceType == typeof(IWSTrustChannelContract) ||
                serviceType == typeof(ILicenceInfoService) ||
                serviceType == typeof(ISystemConfigurationService))            
            {
                return base.GetClientCredentials(serviceType);
            }

            return new FederatedClientCredentials(_securityTokenProvider.Value);
        }

        public override IEnumerable<IEndpointBehavior> GetEndpointBehaviours(Type serviceType)
        {
            // The base behaviours are copied into a list so that the message header behaviour can
            // be appended for every service type.
            var behaviours = base.GetEndpointBehaviours(serviceType).ToList();

            behaviours.Add(new ClientMessageHeaderBehaviour());

            return behaviours;
        }

        public override Uri StsAddress { get; set; }

        public override Uri GetServiceHostAddress(Type serviceType)
        {
            string serviceHostBase = null;
            if (serviceType == typeof(IWSTrustChannelContract))
            {
                serviceHostBase = _configEditor.GetAppSetting(ConfigSettings.StsAddress);
                if (!serviceHostBase.EndsWith("/"))
                {
                    serviceHostBase += "/";
                }
            }
            else
            {
                // All other services use the SecurityBroker endpoint from the environment service;
                // a null result gives a null address.
                serviceHostBase = TryGetEnvironmentBrokerUrl();
            }

            return serviceHostBase == null ? null : new Uri(serviceHostBase);
        }

        /// <summary>
        /// Synchronously resolves the Security Broker URL from the environment service;
        /// returns null on any failure.
        /// </summary>
        private string TryGetEnvironmentBrokerUrl()
        {
            try
            {
                TalraLio.Rest.Client.Org.Models.ServiceEndpoint brokerEndpoint = null;
                // Blocks the caller until the async lookup ends, running it on the thread pool so
                // the await does not resume on the caller's context; a failure arrives as an
                // AggregateException and is caught below.
                System.Threading.Tasks.Task.Run(async () =>
                {
                    brokerEndpoint = await _environmentService.Value
                        .GetEndpointAsync("SecurityBroker")
                        .ConfigureAwait(false);
                }).Wait();

                // A missing endpoint or an empty URL yields null rather than an empty string.
                return !string.IsNullOrEmpty(brokerEndpoint?.Url) ? brokerEndpoint.Url : null;
            }
            catch (Exception ex)
            {
                _logger?.Error(ex, "Environment broker endpoint lookup failed; falling back to configuration setting.");
                return null;
            }
        }

        /// <summary>
        /// These properties read app settings on every access, defaulting to no revocation check,
        /// chain trust on, and the binding's default buffer size.
        /// </summary>
        public override bool CheckCertificate => _configEditor.GetAppSetting(ConfigSettings.PerformRevocationCheck, false);

        public override bool UseChainTrust => _configEditor.GetAppSetting(ConfigSettings.UseChainTrust, true);

        public override int ConnectionBufferSize => _configEditor.GetAppSetting(ConfigSettings.ConnectionBufferSize, TalraLioBinding.DefaultConnectionBufferSizeInBytes);

        [ExcludeFromCodeCoverage]
        protected override void ConfigureServiceSettings(Type serviceType, ServiceSettings settings)
        {
            // Types with no endpoint name keep whatever settings the base class gave them.
            string serviceEndpointName = _serviceResolver.GetEndpointName(serviceType);
            if (serviceEndpointName != null)
            {

                if (_configurationSources.ContainsKey(serviceEndpointName))
                {
                    // The per-service flag overrides the default only when the service was listed
                    // in the section.
                    settings.UseConfigurationFile = _configurationSources[serviceEndpointName];
                }

                // Check for override, otherwise use default for all service types
                ConnectionPoolSettings poolSettings = _defaultPoolSettings;
                if (_connectionPools.ContainsKey(serviceEndpointName))
                {
                    poolSettings = _connectionPools[serviceEndpointName];
                }

                if (poolSettings != null)
                {
                    // A fresh copy is assigned so callers never share the provider's instances;
                    // when the chosen settings carry no name (the default settings never get one
                    // here), the endpoint name is used.
                    settings.ConnectionPoolSettings = new ConnectionPoolSettings
                    {
                        Name = poolSettings.Name ?? serviceEndpointName,
                        MaxSize = poolSettings.MaxSize,
                        Timeout = poolSettings.Timeout
                    };
                }
            }
        }
    }
}
