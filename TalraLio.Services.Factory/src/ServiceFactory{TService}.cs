/*
 * Builds client proxies for a service contract TService with Castle DynamicProxy. Each Create
 * overload gets a channel factory from the channel-factory provider, using the contract's
 * UseIdentityConfiguration setting. It wraps that factory in a plain, token, duplex or
 * duplex-token wrapper and hands it to CreateProxy. The proxy has no target: it implements
 * TService, IClientChannel and IDisposable, and every call runs through the added interceptors and
 * then a keep-alive or tear-down interceptor that holds the wrapper. The interceptor list and the
 * single cached proxy are shared state guarded by _lock. A credentials change clears both caches
 * and then re-raises CredentialsChanged.
 */
using System;
using System.ServiceModel.Channels;
using TalraLio.Core;
using TalraLio.Core.Credentials;
using TalraLio.Services.Factory.Interceptors;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Wrappers;
using Castle.DynamicProxy;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace TalraLio.Services.Factory
{
    public class ServiceFactory<TService> : IServiceFactory<TService>, IInterceptorManager where TService : class
    {
        /// <summary>
        /// Protected, so derived classes that override GetChannelFactory can read service settings
        /// through it.
        /// </summary>
        protected readonly ISettingsProvider _settingsProvider;
        private readonly IChannelFactoryProvider _channelFactoryProvider;
        private readonly ICredentialsProvider _credentialsProvider;
        /// <summary>
        /// Interceptors copied into each proxy when it is built; a null ServiceType applies the
        /// entry to every contract, otherwise only when it equals TService. Read and changed only
        /// under _lock.
        /// </summary>
        private readonly List<ServiceInterceptor> _additionalInterceptors;
        
        private readonly ProxyGeneratorAccessor _proxyGenerator = new ProxyGeneratorAccessor();
        /// <summary>
        /// Guards _additionalInterceptors and _proxyCache; Reset, AddInterceptor,
        /// RemoveInterceptor, GetProxy and GetInterceptors all take it.
        /// </summary>
        private readonly object _lock = new object();
        
        /// <summary>
        /// The one shared proxy that GetProxy returns when CacheProxies is set and keepAlive is
        /// false; it is null until the first such call and again after Reset.
        /// </summary>
        private TService _proxyCache;
        
        /// <summary>
        /// Raised only from OnCredentialsChanged, after the factory has been reset, with this
        /// factory as sender and null event args.
        /// </summary>
        public event EventHandler CredentialsChanged;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceFactory{TService}"/> class.
        /// </summary>
        /// <param name="settingsProvider">The settings provider.</param>
        public ServiceFactory(ISettingsProvider settingsProvider, ICredentialsProvider credentialsProvider, IChannelFactoryProvider channelFactoryProvider)
            : this(settingsProvider,credentialsProvider, channelFactoryProvider, null)
        {
        }

        /// <summary>
        /// An error interceptor registered here has no ServiceType and is first in the list, so it
        /// comes ahead of every interceptor added later through AddInterceptor.
        /// </summary>
        public ServiceFactory(ISettingsProvider settingsProvider, ICredentialsProvider credentialsProvider, IChannelFactoryProvider channelFactoryProvider, IServiceErrorHandler serviceErrorHandler)
        {
            _settingsProvider = settingsProvider;
            _channelFactoryProvider = channelFactoryProvider;
            _credentialsProvider = credentialsProvider;

            _additionalInterceptors = new List<ServiceInterceptor>();

            if (serviceErrorHandler != null)
            {
                _additionalInterceptors.Add(new ServiceInterceptor { Inteceptor = new ServiceErrorInterceptor(serviceErrorHandler) } );
            }

            // With no credentials provider the factory never resets itself on a credential change,
            // and this class never raises CredentialsChanged.
            if (_credentialsProvider != null)
            {
                _credentialsProvider.CredentialsChanged += OnCredentialsChanged;
            }
        }

        /// <summary>
        /// Creates a new instance of the service.  By default the instance is created/tornDown for each operation
        /// </summary>
        public TService Create(bool keepAlive = false, bool autoReconnect = false)
        {
            // Only this overload goes through GetProxy, so only it can return the shared cached
            // proxy. With CacheProxies on and keepAlive false, later calls get that proxy whatever
            // autoReconnect they pass.
            var channelFactory = GetChannelFactory();
            return GetProxy(keepAlive, new ChannelFactoryWrapper<TService>(channelFactory), autoReconnect);
        }

        /// <summary>
        /// Creates a new instance of the service using the supplied security token provider.
        /// </summary>
        /// <param name="tokenProvider">The token provider.</param>
        /// <returns>An implementation of <see cref="TService"/></returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="tokenProvider"/> is null.</exception>
        public virtual TService Create(ISecurityTokenProvider tokenProvider, bool keepAlive, TokenAction tokenAction = TokenAction.None, bool autoReconnect = false)
        {
            if (tokenProvider == null)
                throw new ArgumentNullException("tokenProvider");

            var channelFactory = GetChannelFactory();
            // Calls CreateProxy directly, so token-based proxies are never cached, even when
            // CacheProxies is set.
            return CreateProxy(keepAlive, new ChannelFactoryTokenWrapper<TService>(channelFactory, tokenProvider, tokenAction), autoReconnect);
        }

        /// <summary>
        /// Creates instance of the service using the supplied security token provider using the default action
        /// </summary>
        public virtual TService Create(ISecurityTokenProvider tokenProvider)
        {
            // Same as the four-argument overload with keepAlive false, TokenAction.None and
            // autoReconnect false.
            return Create(tokenProvider, false);
        }

        /// <summary>
        /// Creates an instance of the service using duplex communication, based on the <typeparamref name="TCallback"/>.
        /// </summary>
        /// <param name="callback">The callback</param>
        /// <returns>An implementation of <see cref="TService"/></returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="callback"/> is null.</exception>
        public TService Create<TCallback>(TCallback callback) where TCallback : class
        {
            if (callback == null)
                throw new ArgumentNullException("callback");

            // Duplex proxies from this overload are always keep-alive, have autoReconnect off and
            // bypass the proxy cache.
            var channelFactory = GetChannelFactory<TCallback>();
            return CreateProxy(true, new DuplexChannelFactoryWrapper<TService,TCallback>(channelFactory, callback), false);
        }

        public virtual TService Create<TCallback>(TCallback callback, ISecurityTokenProvider tokenProvider, TokenAction tokenAction = TokenAction.None)
            where TCallback : class
        {
            if (callback == null)
                throw new ArgumentNullException("callback");

            var channelFactory = GetChannelFactory<TCallback>();
            // Unlike the callback-only overload, this one builds the keep-alive interceptor with
            // autoReconnect on.
            return CreateProxy(true, new DuplexChannelFactoryTokenWrapper<TService, TCallback>(channelFactory, callback, tokenProvider, tokenAction), true);
        }

        /// <summary>
        /// Resets the channel factory
        /// </summary>
        public void Reset()
        {
            // The cache is cleared under the lock, so a concurrent GetProxy either returns the old
            // proxy or builds a new one. The provider's cache is cleared after the lock is
            // released.
            lock (_lock)
            {
                _proxyCache = default(TService);
            }
            // Proxies already handed out are left alone and keep the wrapper and interceptors they
            // were built with.
            _channelFactoryProvider.ClearCache();
        }

        /// <summary>
        /// Indicates the proxies may be cached and reused for calls where <see cref="Create(bool, bool)"/> would
        /// have been called with the <paramref name="keepAlive"/> set to false
        /// </summary>
        public bool CacheProxies { get; set; }

        /// <summary>
        /// Takes effect only for proxies created afterwards, because GetInterceptors copies the
        /// list when a proxy is built; a cached proxy keeps its old chain until Reset. Adding the
        /// same interceptor twice registers it twice.
        /// </summary>
        public void AddInterceptor(IInterceptor interceptor, Type serviceType = null)
        {
            if (interceptor == null)
            {
                throw new ArgumentNullException("interceptor");
            }
            lock (_lock)
            {
                _additionalInterceptors.Add(new ServiceInterceptor { Inteceptor = interceptor, ServiceType = serviceType });
            }
        }


        /// <summary>
        /// Registered with no ServiceType, so the offline interceptor applies to every proxy this
        /// factory builds from now on.
        /// </summary>
        public void AddOfflineInterceptor(Action<Exception> handler)
        {
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            AddInterceptor(new ProxyOfflineInterceptor(handler));
        }

        /// <summary>
        /// Matches by reference and by exactly the same ServiceType. Removing with type null leaves
        /// registrations made for a specific type, and every matching duplicate is removed.
        /// </summary>
        public void RemoveInterceptor(IInterceptor interceptor, Type type = null)
        {
            if (interceptor == null)
            {
                throw new ArgumentNullException("interceptor");
            }
            lock (_lock)
            {
                _additionalInterceptors.RemoveAll(x => x.Inteceptor == interceptor && x.ServiceType == type);
            }
        }



        /// <summary>
        /// The cache check and creation happen inside one lock, so two callers racing on an empty
        /// cache end up sharing one proxy. Once the cache is filled, the channelFactory argument of
        /// later calls is not used.
        /// </summary>
        protected TService GetProxy(bool keepAlive, IChannelFactoryWrapper<TService> channelFactory, bool autoReconnect = false)
        {
            TService proxy;

            if (CacheProxies && !keepAlive)
            {
                lock (_lock)
                {
                    if (_proxyCache == null)
                    {
                        _proxyCache = CreateProxy(keepAlive, channelFactory, autoReconnect);
                    }
                    proxy = _proxyCache;
                }
            }
            else
            {
                proxy = CreateProxy(keepAlive, channelFactory, autoReconnect);
            }

            return proxy;
        }

        protected TService CreateProxy(bool keepAlive, IChannelFactoryWrapper<TService> channelFactory, bool autoReconnect = false)
        {
            // Castle builds a type implementing TService plus IClientChannel and IDisposable with
            // no target object, so each call is answered by the interceptor chain alone.
            return (TService)_proxyGenerator.Instance.CreateInterfaceProxyWithoutTarget(typeof(TService),
                                                                new [] { typeof(IClientChannel), typeof(IDisposable) },
                                                                GetInterceptors(keepAlive, autoReconnect, channelFactory));
        }

        /// <summary>
        /// Gets the channel factory.
        /// </summary>
        protected virtual IChannelFactory<TService> GetChannelFactory()
        {
            // Settings are read on each call, so the UseIdentityConfiguration value current at
            // Create time is what the provider receives.
            var serviceSettings = _settingsProvider.GetServiceSettings(typeof(TService));
            var useIdentityConfiguration = serviceSettings.UseIdentityConfiguration;
            return _channelFactoryProvider.GetChannelFactory<TService>(_settingsProvider, _credentialsProvider, useIdentityConfiguration);
        }

        /// <summary>
        /// Same as the non-generic overload, but it calls the provider overload that also takes the
        /// callback type.
        /// </summary>
        protected virtual IChannelFactory<TService> GetChannelFactory<TCallback>()
     where TCallback : class
        {
            var serviceSettings = _settingsProvider.GetServiceSettings(typeof(TService));
            var useIdentityConfiguration = serviceSettings.UseIdentityConfiguration;
            return _channelFactoryProvider.GetChannelFactory<TService, TCallback>(_settingsProvider, _credentialsProvider, useIdentityConfiguration);
        }


        private IInterceptor[] GetInterceptors(bool keepAlive, bool autoReconnect, IChannelFactoryWrapper<TService> channelFactory)
        {
            var interceptors = new List<IInterceptor>();
            lock (_lock)
            {
                // Example: with A (no type), B (for TService) and C (no type) added in that order,
                // the chain is A, C, B, then the channel interceptor.
                interceptors.AddRange(_additionalInterceptors.Where(x => x.ServiceType == null).Select(y => y.Inteceptor));
                interceptors.AddRange(_additionalInterceptors.Where(x => x.ServiceType == typeof(TService))
                    .Select(y => y.Inteceptor));
            }

            // Added last: Castle runs interceptors in array order, so every added interceptor
            // wraps the call before the one that holds the channel wrapper.
            interceptors.Add(CreateProxyInterceptor(keepAlive, autoReconnect, channelFactory));
            return interceptors.ToArray();
        }

        private static IInterceptor CreateProxyInterceptor(bool keepAlive, bool autoReconnect, IChannelFactoryWrapper<TService> channelFactory)
        {
            // keepAlive true picks ProxyKeepAliveInterceptor, the only one that receives
            // autoReconnect; otherwise ProxyTearDownInterceptor is used and autoReconnect is
            // dropped.
            if (keepAlive)
            {
                return new ProxyKeepAliveInterceptor<TService>(channelFactory, autoReconnect);
            }
            return new ProxyTearDownInterceptor<TService>(channelFactory);
        }

        /// <summary>
        /// Resets before raising, so listeners that create proxies in response get ones built after
        /// the cache was cleared.
        /// </summary>
        private void OnCredentialsChanged(object sender, EventArgs e)
        {
            Reset();

            CredentialsChanged?.Invoke(this, null);
        }
    }
}
