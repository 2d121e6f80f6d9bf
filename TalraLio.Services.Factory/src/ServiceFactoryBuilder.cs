/*
 * Fluent builder for a service factory of one interface type. The constructor wires a default
 * channel factory provider around an endpoint address factory, both using the given resolver or
 * the shared ServiceResolver instance. The With methods replace the credentials or channel factory
 * provider and return the same builder for chaining. Create reads the current fields, so setters
 * must run before it, and each call makes a new factory.
 */
using TalraLio.Core.Credentials;
using TalraLio.Services.Factory.Interfaces;
using TalraLio.Services.Factory.Providers;

namespace TalraLio.Services.Factory
{
    public class ServiceFactoryBuilder<TService> : IServiceFactoryBuilder<TService> where TService : class
    {
        private readonly ISettingsProvider _settingsProvider;
        /// <summary>
        /// Stays null unless set; in that case the created factories have no credentials provider.
        /// </summary>
        private ICredentialsProvider _credentialsProvider;
        private IChannelFactoryProvider _channelFactoryProvider;

        public ServiceFactoryBuilder(ISettingsProvider settingsProvider, IServiceResolver resolver)
        {
            _settingsProvider = settingsProvider;
            var endpointAddressFactory = new EndpointAddressFactory(resolver);
            _channelFactoryProvider = new ChannelFactoryProvider(endpointAddressFactory, resolver);
        }

        public ServiceFactoryBuilder(ISettingsProvider settingsProvider) 
            : this(settingsProvider, ServiceResolver.Instance)
        {
        }

        public static IServiceFactoryBuilder<TService> With(ISettingsProvider settingsProvider)
        {
            return new ServiceFactoryBuilder<TService>(settingsProvider);
        }

        public IServiceFactoryBuilder<TService> With(ICredentialsProvider credentialsProvider)
        {
            _credentialsProvider = credentialsProvider;
            return this;
        }

        public IServiceFactoryBuilder<TService> With(IChannelFactoryProvider channelFactoryProvider)
        {
            _channelFactoryProvider = channelFactoryProvider;
            return this;
        }

        /// <summary>
        /// Same effect as With(ICredentialsProvider).
        /// </summary>
        public IServiceFactoryBuilder<TService> WithCredentialsProvider(ICredentialsProvider credentialsProvider)
        {
            _credentialsProvider = credentialsProvider;
            return this;
        }

        /// <summary>
        /// Same effect as With(IChannelFactoryProvider).
        /// </summary>
        public IServiceFactoryBuilder<TService> WithChannelFactoryProvider(IChannelFactoryProvider channelFactoryProvider)
        {
            _channelFactoryProvider = channelFactoryProvider;
            return this;
        }

        public IServiceFactory<TService> Create()
        {
            return new ServiceFactory<TService>(_settingsProvider, _credentialsProvider, _channelFactoryProvider);
        }
    }
}
