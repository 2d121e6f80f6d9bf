/*
 * Builds client proxies for service interfaces as Castle dynamic proxies without a target. Each
 * Create call gets a channel factory from the provider, wraps it, and assembles an interceptor
 * chain. The chain runs registered global interceptors, then those registered for that service
 * type, then a keep-alive or tear-down interceptor last. Plain non-keep-alive proxies may be
 * cached per interface type when CacheProxies is set; token and duplex proxies never are. A
 * credentials change clears both the proxy cache and the provider's channel factory cache. The
 * interceptor list and the proxy cache share one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using TalraLio.Core;
using TalraLio.Core.Credentials;
using TalraLio.Services.Factory.Interceptors;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Providers;
using TalraLio.Services.Factory.Wrappers;
using Castle.DynamicProxy;

namespace TalraLio.Services.Factory
{
	public class ServiceFactory : IServiceFactory, IInterceptorManager
	{
		protected readonly ISettingsProvider _settingsProvider;
		protected readonly IChannelFactoryProvider _channelFactoryProvider;
		protected readonly ICredentialsProvider _credentialsProvider;
		/// <summary>
		/// Registered interceptors, each with an optional service type; a null type applies the
		/// interceptor to every service. Guarded by _lock.
		/// </summary>
		private readonly List<ServiceInterceptor> _additionalInterceptors;
		/// <summary>
		/// Proxies keyed by interface type; only GetProxy fills this.
		/// </summary>
		private readonly Dictionary<Type, object> _proxyCache;
	    private readonly IProxyGeneratorAccessor _proxyGenerator = new ProxyGeneratorAccessor();
		private readonly object _lock = new object();

		public ServiceFactory(ISettingsProvider settingsProvider, ICredentialsProvider credentialsProvider, IChannelFactoryProvider channelFactoryProvider)
		{
			_settingsProvider = settingsProvider;
			_channelFactoryProvider = channelFactoryProvider;
			_credentialsProvider = credentialsProvider;
			_additionalInterceptors = new List<ServiceInterceptor>();

			if (_credentialsProvider != null)
			{
				_credentialsProvider.CredentialsChanged += OnCredentialsChanged;
			}

			_proxyCache = new Dictionary<Type, object>();
		}

		/// <summary>
		/// Creates a client proxy for the given TService
		/// </summary>
		/// <typeparam name="T">Type to create a proxy for</typeparam>
		/// <param name="keepAlive">
		/// Whether they keep the channel open throughout the proxy's lifetime, accessible through two new functions on the
		/// interface: IClientChannel Channel - provides access to the channel, and Dispose() - tears down the channel if open,
		/// and then any reopening will open cleanly with no other connections pending
		/// </param>
		public T Create<T>(bool keepAlive = false) where T : class
		{
            var channelFactory = GetChannelFactory<T>();

		    // Only this overload goes through GetProxy, so only it can return a cached proxy.
		    return GetProxy(keepAlive, new ChannelFactoryWrapper<T>(channelFactory));
		}

		public virtual T Create<T>(ISecurityTokenProvider tokenProvider, bool keepAlive = false, TokenAction tokenAction = TokenAction.DoNothing) where T : class
		{
			if (tokenProvider == null)
			{
				throw new ArgumentNullException("tokenProvider");
			}

			var channelFactory = GetChannelFactory<T>();

            // Token-backed proxies skip the cache, so each call builds a new proxy around its own
            // token provider.
            return CreateProxy(keepAlive, new ChannelFactoryTokenWrapper<T>(channelFactory, tokenProvider, tokenAction));
		}

		public TService Create<TService, TCallback>(TCallback callback)
			where TService : class
			where TCallback : class
		{
			if (callback == null)
			{
				throw new ArgumentNullException("callback");
			}

			var channelFactory = GetChannelFactory<TService, TCallback>();

			// Duplex proxies always get the keep-alive interceptor.
			return CreateProxy(true, new DuplexChannelFactoryWrapper<TService, TCallback>(channelFactory, callback));
		}

		public virtual TService Create<TService, TCallback>(TCallback callback, ISecurityTokenProvider tokenProvider, TokenAction tokenAction = TokenAction.DoNothing)
			where TService : class
			where TCallback : class
		{
			if (callback == null)
			{
				throw new ArgumentNullException("callback");
			}

			// Passing false means the channel factory is requested without the client credentials
			// provider.
			var channelFactory = GetChannelFactory<TService, TCallback>(false);

			return CreateProxy(true, new DuplexChannelFactoryTokenWrapper<TService, TCallback>(channelFactory, callback, tokenProvider, tokenAction));
		}

		/// <summary>
		/// Clears the proxy cache
		/// </summary>
		public void Reset()
		{
			lock (_lock)
			{
				_proxyCache.Clear();
			}

			// Channel factories are cleared too, so later Create calls fetch new ones from the
			// provider.
			_channelFactoryProvider.ClearCache();
		}

		public bool CacheProxies { get; set; }

		/// <summary>
		/// Interceptors added later do not reach proxies already created or cached, because each
		/// proxy receives a copy of the list when it is built. The same interceptor added twice
		/// runs twice.
		/// </summary>
		public void AddInterceptor(IInterceptor interceptor, Type serviceType = null)
		{
			if (interceptor == null)
			{
				throw new ArgumentNullException("interceptor");
			}

			lock (_lock)
			{
				_additionalInterceptors.Add(new ServiceInterceptor{Inteceptor = interceptor, ServiceType = serviceType});
			}
		}

		public void AddOfflineInterceptor(Action<Exception> handler)
		{
			if (handler == null)
			{
				throw new ArgumentNullException("handler");
			}

			AddInterceptor(new ProxyOfflineInterceptor(handler));
		}

		public void RemoveInterceptor(IInterceptor interceptor, Type type = null)
		{
			if (interceptor == null)
			{
				throw new ArgumentNullException("interceptor");
			}

			lock (_lock)
			{
				// Removal matches both the instance and the exact type, so removing with a null
				// type removes only the global registrations of that interceptor.
				_additionalInterceptors.RemoveAll(x => x.Inteceptor == interceptor && x.ServiceType == type);
			}
		}

		private void OnCredentialsChanged(object sender, EventArgs e)
		{
			// Dropping cached proxies and channel factories makes later Create calls build them
			// with the new credentials.
			Reset();
		}

		protected T GetProxy<T>(bool keepAlive, IChannelFactoryWrapper<T> channelFactory) where T : class
		{
			T proxy = null;
			var add = false;

			// The cache is consulted only when CacheProxies is on and keepAlive is false; in every
			// other case a new proxy is built.
			if (CacheProxies && !keepAlive)
			{
				lock (_lock)
				{
					if (_proxyCache.ContainsKey(typeof(T)))
					{
						proxy = (T)_proxyCache[typeof(T)];
					}
				}

				if (proxy == null)
				{
					add = true;
				}
			}

			if (proxy == null)
			{
				// The proxy is created outside the lock. If two threads both miss, both create a
				// proxy; the first to add takes the cache slot, and the other returns its own
				// uncached proxy.
				proxy = CreateProxy(keepAlive, channelFactory);

				if (add)
				{
					lock (_lock)
					{
						if (!_proxyCache.ContainsKey(typeof(T)))
						{
							_proxyCache.Add(typeof(T), proxy);
						}
					}
				}
			}

			return proxy;
		}

		protected TService CreateProxy<TService>(bool keepAlive, IChannelFactoryWrapper<TService> channelFactory) where TService : class
		{
            // The proxy also implements IClientChannel and IDisposable. Because it has no target,
            // every call is handled by the interceptor chain, which ends with the keep-alive or
            // tear-down interceptor.
            return (TService)_proxyGenerator.Instance.CreateInterfaceProxyWithoutTarget(typeof(TService), new[] {typeof(IClientChannel), typeof(IDisposable)}, GetInterceptors(keepAlive, channelFactory));
		}

		protected virtual IChannelFactory<TService> GetChannelFactory<TService>() where TService : class
		{
			// The per-service UseIdentityConfiguration setting is passed to the provider along
			// with the settings and credentials.
			var useIdentityConfiguration = _settingsProvider.GetServiceSettings(typeof (TService)).UseIdentityConfiguration;

			return _channelFactoryProvider.GetChannelFactory<TService>(_settingsProvider, _credentialsProvider, useIdentityConfiguration);
		}

		protected virtual IChannelFactory<TService> GetChannelFactory<TService, TCallback>(bool useClientCredentials = true)
			where TService : class
			where TCallback : class
		{
			var useIdentityConfiguration = _settingsProvider.GetServiceSettings(typeof(TService)).UseIdentityConfiguration;
			var credentialsProvider = useClientCredentials ? _credentialsProvider : null;

			return _channelFactoryProvider.GetChannelFactory<TService, TCallback>(_settingsProvider, credentialsProvider, useIdentityConfiguration);
		}

		private IInterceptor[] GetInterceptors<TService>(bool keepAlive, IChannelFactoryWrapper<TService> channelFactory) where TService : class
		{
			// Castle runs interceptors in array order, so global ones run first, then
			// service-specific ones, and the channel interceptor added below runs last.
			var interceptors = new List<IInterceptor>();

			lock (_lock)
			{
				interceptors.AddRange(_additionalInterceptors
					.Where(x => x.ServiceType == null)
					.Select(y => y.Inteceptor));

				interceptors.AddRange(_additionalInterceptors
					.Where(x => x.ServiceType == typeof(TService))
					.Select(y => y.Inteceptor));
			}

			interceptors.Add(CreateProxyInterceptor(keepAlive, channelFactory));
			return interceptors.ToArray();
		}

		private IInterceptor CreateProxyInterceptor<T>(bool keepAlive, IChannelFactoryWrapper<T> channelFactory) where T : class
		{
			return keepAlive
				? new ProxyKeepAliveInterceptor<T>(channelFactory, false)
				: new ProxyTearDownInterceptor<T>(channelFactory);
		}
	}
}
