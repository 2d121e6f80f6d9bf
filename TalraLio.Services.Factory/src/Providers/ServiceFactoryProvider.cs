/*
 * Builds ServiceFactory instances and attaches registered Castle interceptors to them.
 * Interceptors are stored in registration order, each either bound to a service type or with a
 * null type. Each Create(settings, credentials) call builds a new factory through the overridable
 * CreateServiceFactory. If that factory implements IInterceptorManager, every stored interceptor
 * is passed to it, so interceptors registered later reach only factories created later.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using TalraLio.Core.Credentials;
using TalraLio.Services.Common.ServiceModel;
using TalraLio.Services.Common.ServiceModel.Description;
using TalraLio.Services.Factory.Interfaces;
using Castle.DynamicProxy;

namespace TalraLio.Services.Factory.Providers
{
	[ExcludeFromCodeCoverage]
	public class ServiceFactoryProvider : IServiceFactoryProvider
	{
		/// <summary>
		/// Invoked once per created factory, so each ServiceFactory gets whatever channel factory
		/// provider this returns at that moment.
		/// </summary>
		protected readonly Func<IChannelFactoryProvider> _funcChannelFactoryProvider;
		private readonly List<(IInterceptor interceptor, Type type)> _interceptors;

		/// <summary>
		/// Returns a copy, so subclasses can enumerate it while registration continues.
		/// </summary>
		protected IEnumerable<(IInterceptor interceptor, Type type)> Interceptors => _interceptors.ToArray();

		public ServiceFactoryProvider(Func<IChannelFactoryProvider> funcChannelFactoryProvider)
		{
			_funcChannelFactoryProvider = funcChannelFactoryProvider;
			_interceptors = new List<(IInterceptor, Type)>();
		}

		public void RegisterInterceptor<T>(IInterceptor interceptor)
		{
			RegisterInterceptor(interceptor, typeof(T));
		}

		public void RegisterInterceptor(IInterceptor interceptor)
		{
			RegisterInterceptor(interceptor, null);
		}

		private void RegisterInterceptor(IInterceptor interceptor, Type type)
		{
			if (interceptor == null)
				throw new ArgumentNullException(nameof(interceptor));

			// A duplicate means the same interceptor instance (by reference) with the same type;
			// one instance may still be registered for several types, and once with null.
			if (_interceptors.Any(x => x.interceptor == interceptor && x.type == type))
				throw new InvalidOperationException($"The interceptor is already registered for type {type}");

			_interceptors.Add((interceptor, type));
		}

		public IServiceFactory Create(ISettingsProvider settingsProvider, ICredentialsProvider credentialsProvider)
		{
			var factory = CreateServiceFactory(settingsProvider, credentialsProvider);

			if (factory is IInterceptorManager)
			{
				foreach (var (interceptor, type) in _interceptors)
				{
					((IInterceptorManager)factory).AddInterceptor(interceptor, type);
				}
			}

			return factory;
		}

		protected virtual IServiceFactory CreateServiceFactory(ISettingsProvider settingsProvider, ICredentialsProvider credentialsProvider)
		{
			return new ServiceFactory(settingsProvider, credentialsProvider, _funcChannelFactoryProvider.Invoke());
		}

		public virtual IServiceFactory Create()
		{
			throw new NotImplementedException();
		}

		public virtual IServiceFactory<T> Create<T>() where T : class
		{
			throw new NotImplementedException();
		}
	}
}
