/*
 * Creates WCF channel factories for service contracts, both plain and duplex, and caches them when
 * allowed. GetChannelFactory asks the settings provider whether a contract's factory may be
 * cached. If so, the factory is built once under a lock and stored per service type, or per
 * service and callback type for duplex, and later calls get the same instance until ClearCache
 * empties both stores. A factory comes either from a named configuration endpoint or from a
 * binding and address taken from the service settings, the service resolver or the endpoint
 * address factory; the programmatic path also gets client credentials and endpoint behaviours.
 * Identity configuration may then be switched on, and the caller's credentials are applied
 * according to the configured authentication type.
 */
using System;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using TalraLio.Core.Credentials;
using TalraLio.Services.Common.ServiceModel.Description;
using TalraLio.Services.Factory.Interfaces;

namespace TalraLio.Services.Factory.Providers
{
    [ExcludeFromCodeCoverage]
    public partial class ChannelFactoryProvider : IChannelFactoryProvider
    {
        /// <summary>
        /// Cache of plain factories keyed by contract type, guarded by _lock.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Type, IChannelFactory> _channelFactories = new System.Collections.Generic.Dictionary<Type, IChannelFactory>();
        /// <summary>
        /// Duplex cache: the outer key is the contract type and the inner key the callback type, so
        /// one contract can hold a separate factory for each callback type.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Type, System.Collections.Generic.Dictionary<Type, IChannelFactory>> _duplexChannelFactories = new System.Collections.Generic.Dictionary<Type, System.Collections.Generic.Dictionary<Type, IChannelFactory>>();
        /// <summary>
        /// May be null; CreateEndpointAddress then throws unless the service settings carry an
        /// address.
        /// </summary>
        private readonly IEndpointAddressFactory _endpointAddressFactory;
        private readonly IServiceResolver _serviceResolver;
        /// <summary>
        /// Guards both caches and ClearCache, so a factory is created at most once per key even
        /// when threads race on first use.
        /// </summary>
        private readonly object _lock = new object(); 

        public ChannelFactoryProvider(IEndpointAddressFactory endpointAddressFactory, IServiceResolver serviceResolver)
        {
            _endpointAddressFactory = endpointAddressFactory;
            _serviceResolver = serviceResolver;
        }

        public IChannelFactory<TService> GetChannelFactory<TService>(
            ISettingsProvider settingsProvider,
            ICredentialsProvider credentialsProvider, bool useIdentityConfiguration)
            where TService : class
        {
            var type = typeof(TService);

            // When caching is on, the factory and the credentials applied to it are those of the
            // first call for this type; later calls get it back without their own
            // credentialsProvider being applied.
            if (settingsProvider.CacheChannelFactory(type))
            {
                lock (_lock)
                {
                    // Check and add happen under the same lock, so two threads asking for a new
                    // type cannot both add it, which would make Dictionary.Add throw on the
                    // duplicate key.
                    if (!_channelFactories.ContainsKey(type))
                    {
                        var channelFactory = CreateChannelFactory<TService>(settingsProvider, credentialsProvider, useIdentityConfiguration);
                        _channelFactories.Add(type, channelFactory);
                        return channelFactory;
                    }
                    return _channelFactories[type] as IChannelFactory<TService>;
                }
            }
            // Uncached contracts get a new factory, with the caller's credentials, on every call.
            return CreateChannelFactory<TService>(settingsProvider, credentialsProvider, useIdentityConfiguration);
        }

        /// <summary>
        /// This overload is generally only needed in the outermost layer for creating channels for different clients to call the specific TService - in applications in the middle tiers the callback
        /// is typically of type Object. By caching the channel factory at the Type[ImplementingType][CallbackType] level, the creation of 
        /// proxy and other client network plumbing will be done once on first use per callback type on an implementing type. 
        /// This will not affect config channel factories.
        /// This method would be used in the internal (middle) layers during service to service calls if the callback type was
        /// known at compile as in MatchMediaAssetServices<--mediaApp<--TalraLio.
        /// </summary>
        public virtual IChannelFactory<TService> GetChannelFactory<TService, TCallback>(
            ISettingsProvider settingsProvider,
            ICredentialsProvider credentialsProvider, bool useIdentityConfiguration)
            where TService : class
            where TCallback : class
        {
            var service = typeof(TService);
            var callBack = typeof(TCallback);

            if (settingsProvider.CacheChannelFactory(service))
            {
                lock (_lock)
                {
                    // The inner dictionary is created the first time any callback type is
                    // requested for this service.
                    if (!_duplexChannelFactories.ContainsKey(service))
                    {
                        _duplexChannelFactories[service] = new System.Collections.Generic.Dictionary<Type, IChannelFactory>();
                    }
                    if (!_duplexChannelFactories[service].ContainsKey(callBack))
                    {
                        var channelFactory = CreateDuplexChannelFactory<TService>(callBack, settingsProvider, credentialsProvider, useIdentityConfiguration);
                        _duplexChannelFactories[service].Add(callBack, channelFactory);
                    }
                    return _duplexChannelFactories[service][callBack] as IChannelFactory<TService>;
                }
            }
            return CreateDuplexChannelFactory<TService>(callBack, settingsProvider, credentialsProvider, useIdentityConfiguration);
        }

        /// <summary>
        /// Create a channel factory for the specified TService
        /// Credentials are the credentials to use to call the service
        /// (Duplex) Callback Channel Credentials are part of the TContract definition
        /// </summary>
        /// <typeparam name="TService">The service type that is being called</typeparam>
        private IChannelFactory<TService> CreateChannelFactory<TService>(
            ISettingsProvider settingsProvider, ICredentialsProvider credentialsProvider, bool useIdentityConfiguration) where TService : class
        {
            // The base factory is built first so that EnableIdentityConfiguration can find the
            // ClientCredentials behaviour already on the endpoint.
            var channelFactory = CreateChannelFactory<TService>(settingsProvider);

            if (useIdentityConfiguration) EnableIdentityConfiguration<TService>(channelFactory, settingsProvider);

            // Different clients will require different credentials for calling the same service.
            // This is not a function of the service
            SetCredentials(channelFactory, credentialsProvider, settingsProvider.AuthenticationType);

            return channelFactory;
        }

        /// <summary>
        /// On the configuration path the factory is returned at once, so SetClientCredentials and
        /// SetEndpointBehaviours are skipped and those settings come from the configuration file
        /// instead.
        /// </summary>
        private ChannelFactory<T> CreateChannelFactory<T>(ISettingsProvider settingsProvider) where T : class
        {
            var serviceType = typeof(T);

            if (settingsProvider.GetServiceSettings(serviceType).UseConfigurationFile)
            {
                var endpointName = _serviceResolver.GetEndpointName(serviceType);
                // WSTrustChannelFactory derives from ChannelFactory<IWSTrustChannelContract>, so
                // the as-cast yields a factory only when T is that contract; WS-Trust 1.3 is fixed
                // here.
                if (serviceType == typeof(IWSTrustChannelContract))
                {
                    return new WSTrustChannelFactory(endpointName) { TrustVersion = TrustVersion.WSTrust13 } as ChannelFactory<T>;
                }

                return new ChannelFactory<T>(endpointName);
            }

            ChannelFactory<T> channelFactory;

            if (serviceType == typeof(IWSTrustChannelContract))
            {
                // The trust channel talks to the token issuer, so its address comes from
                // CreateIssuerAddress rather than CreateEndpointAddress.
                channelFactory = new WSTrustChannelFactory(
                    CreateBinding(serviceType, settingsProvider),
                    CreateIssuerAddress(settingsProvider)) { TrustVersion = TrustVersion.WSTrust13 } as ChannelFactory<T>;
            }
            else
            {
                channelFactory = new ChannelFactory<T>(CreateBinding(serviceType, settingsProvider), CreateEndpointAddress(serviceType, settingsProvider));
            }

            SetClientCredentials(channelFactory, serviceType, settingsProvider);

            SetEndpointBehaviours(channelFactory, serviceType, settingsProvider);

            return channelFactory;
        }

        IChannelFactory<T> CreateDuplexChannelFactory<T>(Type callbackType, ISettingsProvider settingsProvider, ICredentialsProvider credentialsProvider, bool useIdentityConfiguration) where T : class
        {
            var channelFactory = CreateDuplexChannelFactory<T>(callbackType, settingsProvider);

            if (useIdentityConfiguration) EnableIdentityConfiguration<T>(channelFactory, settingsProvider);

            // Different clients will require different credentials for calling the same service.
            // This is not a function of the service
            SetCredentials(channelFactory, credentialsProvider, settingsProvider.AuthenticationType);

            return channelFactory;
        }

        /// <summary>
        /// Same split between configuration and programmatic creation as the plain factory, without
        /// the WS-Trust case; callbackType is the type of the callback object the duplex factory is
        /// built for.
        /// </summary>
        DuplexChannelFactory<T> CreateDuplexChannelFactory<T>(Type callbackType, ISettingsProvider settingsProvider) where T : class
        {
            DuplexChannelFactory<T> channelFactory;
            var serviceType = typeof(T);
            if (settingsProvider.GetServiceSettings(serviceType).UseConfigurationFile)
            {
                channelFactory = new DuplexChannelFactory<T>(callbackType, _serviceResolver.GetEndpointName(serviceType));
            }
            else
            {
                channelFactory = new DuplexChannelFactory<T>(callbackType, CreateBinding(serviceType, settingsProvider), CreateEndpointAddress(serviceType, settingsProvider));
                SetClientCredentials(channelFactory, serviceType, settingsProvider);
                SetEndpointBehaviours(channelFactory, serviceType, settingsProvider);
            }
            
            return channelFactory;
        }

        /// <summary>
        /// Binding precedence: an explicit Binding in the service settings, otherwise whatever the
        /// service resolver builds, which is also given the endpoint address factory.
        /// </summary>
        protected Binding CreateBinding(Type contractType, ISettingsProvider settingsProvider)
        {
            var serviceSettings = settingsProvider.GetServiceSettings(contractType);
            if (serviceSettings?.Binding != null)
            {
                return serviceSettings.Binding;
            }

            return _serviceResolver.GetBinding(contractType, settingsProvider, _endpointAddressFactory);
        }

        /// <summary>
        /// Address precedence: an explicit EndpointAddress in the settings, otherwise the endpoint
        /// address factory; with neither, an InvalidOperationException is thrown.
        /// </summary>
        protected EndpointAddress CreateEndpointAddress(Type contractType, ISettingsProvider settingsProvider)
        {
            var serviceSettings = settingsProvider.GetServiceSettings(contractType);
            if (serviceSettings?.EndpointAddress != null)
            {
                return serviceSettings.EndpointAddress;
            }

            if (_endpointAddressFactory == null)
                throw new InvalidOperationException("No endpoint address was supplied for the service and a endpoint address factory was not available");

            return _endpointAddressFactory.Create(contractType, settingsProvider);
        }

        protected string CreateIssuerAddress(ISettingsProvider settingsProvider)
        {
            // The issuer EndpointAddress is turned into its URI string, the form passed to the
            // WSTrustChannelFactory constructor above.
            return _endpointAddressFactory.CreateIssuerAddress(settingsProvider).ToString();
        }

        /// <remarks>
        /// Execute no behaviours which may mutate the service (e.g. security settings)
        /// as they may influence the connection pool (which is keyed on the channel factory).
        /// </remarks>
        protected void SetEndpointBehaviours(ChannelFactory channelFactory, Type serviceType, ISettingsProvider settingsProvider)
        {
            // ToList evaluates the provider's sequence once, so the check and the loop see the
            // same behaviours.
            var endpointBehaviours = settingsProvider.GetEndpointBehaviours(serviceType).ToList();

            // Client credentials must come through GetClientCredentials, because
            // SetClientCredentials manages the endpoint's single ClientCredentials behaviour and
            // another one from this list would conflict with it.
            if (endpointBehaviours.Any(x => x is ClientCredentials))
            {
                throw new InvalidOperationException("Use of SetEndpointBehaviours to supply client credentials is no longer supported. Please use ISettingSProvider.GetClientCredentials");
            }

            foreach (var endpointBehaviour in endpointBehaviours)
            {
                channelFactory.Endpoint.EndpointBehaviors.Add(endpointBehaviour);
            }
        }

        protected void SetClientCredentials(ChannelFactory channelFactory, Type serviceType, ISettingsProvider settingsProvider)
        {
            // A non-null result replaces the ClientCredentials behaviour on the endpoint;
            // otherwise the factory's own Credentials object is used. Either way,
            // ConfigureClientCredentials receives the object the endpoint will use.
            var clientCredentials = settingsProvider.GetClientCredentials(serviceType);

            if (clientCredentials != null)
            {
                // Removed by type first, since the endpoint's behaviour collection is keyed by
                // type and a second ClientCredentials entry could not be added.
                channelFactory.Endpoint.EndpointBehaviors.Remove(typeof(ClientCredentials));
                channelFactory.Endpoint.EndpointBehaviors.Add(clientCredentials);
            }
            else
            {
                clientCredentials = channelFactory.Credentials;
            }

            settingsProvider.ConfigureClientCredentials(clientCredentials, serviceType);
        }

        /// <summary>
        /// Does nothing when the endpoint has no ClientCredentials behaviour. Identity
        /// configuration is on exactly when bearer tokens are off, and interactive credential
        /// prompts are always turned off.
        /// </summary>
        private void EnableIdentityConfiguration<TService>(ChannelFactory<TService> channelFactory, ISettingsProvider settingsProvider)
        {
            var credentials = channelFactory.Endpoint.Behaviors.Find<ClientCredentials>();

            if (credentials != null)
            {
                credentials.UseIdentityConfiguration = !settingsProvider.UseBearerTokens;
                credentials.SupportInteractive = false;
            }
        }

        /// <summary>
        /// Only a CustomClientCredentials instance is accepted, and any other ClientCredentials
        /// raises ArgumentException; the user name and password go onto its ADUserName.
        /// </summary>
        private static void SetWindowsCredentials(ClientCredentials credentials, UserCredentials userCredentials)
        {
            var customClientCredentials = credentials as CustomClientCredentials;
            if (!(credentials is CustomClientCredentials))
                throw new ArgumentException();

            customClientCredentials.ADUserName.UserName = userCredentials.UserName;
            customClientCredentials.ADUserName.Password = userCredentials.Password;
        }

        /// <summary>
        /// The order of checks matters: null throws, ADCredentials leaves the credentials
        /// untouched, Windows credentials fill the Windows client credential with domain, user and
        /// password, and anything else becomes a plain user name and password.
        /// </summary>
        private static void SetCredentials(ClientCredentials credentials, UserCredentials userCredentials)
        {
            if (userCredentials == null)
                throw new ConfigurationErrorsException("The credential type supplied does not match the configured authentication type");

            if (userCredentials is ADCredentials)
            {
                return;
            }

            if (userCredentials is IWindowsCredentials winCredentials)
            {
                credentials.Windows.ClientCredential.Domain = winCredentials.Domain;
                credentials.Windows.ClientCredential.UserName = winCredentials.UserName;
                credentials.Windows.ClientCredential.Password = winCredentials.Password;
                return;
            }

            credentials.UserName.UserName = userCredentials.UserName;
            credentials.UserName.Password = userCredentials.Password;
        }

        private static void SetCredentials(ClientCredentials credentials, ICertificateCredentials certificateCredentials)
        {
            // A null provider or an empty certificate name is treated as a mismatch with the
            // configured authentication type.
            if (string.IsNullOrEmpty(certificateCredentials?.CertificateName))
                throw new ConfigurationErrorsException("The credential type supplied does not match the configured authentication type");

            // The certificate is looked up in the local machine's personal store by exact subject
            // distinguished name.
            credentials.ClientCertificate.SetCertificate(
                StoreLocation.LocalMachine,
                StoreName.My,
                X509FindType.FindBySubjectDistinguishedName,
                certificateCredentials.CertificateName);
        }

        /// <summary>
        /// Empties both caches under the lock; factories already returned to callers are not
        /// touched here, and the next cached request for a type builds a new one.
        /// </summary>
        public void ClearCache()
        {
            lock (_lock)
            {
                _channelFactories.Clear();
                _duplexChannelFactories.Clear();
            }
        }
    }
}
