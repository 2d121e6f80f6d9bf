/*
 * Fluent builder contract for a typed service factory: each With method returns the builder so
 * calls can be chained, and Create then produces the IServiceFactory for TService.
 */
namespace TalraLio.Services.Factory
{
	using TalraLio.Core.Credentials;
	using TalraLio.Services.Factory.Interfaces;

	public interface IServiceFactoryBuilder<TService> where TService : class
	{
		IServiceFactoryBuilder<TService> With(ICredentialsProvider credentialsProvider);

		IServiceFactoryBuilder<TService> With(IChannelFactoryProvider channelFactoryProvider);

		IServiceFactoryBuilder<TService> WithCredentialsProvider(ICredentialsProvider credentialsProvider);

		IServiceFactoryBuilder<TService> WithChannelFactoryProvider(IChannelFactoryProvider channelFactoryProvider);

		IServiceFactory<TService> Create();
	}
}
