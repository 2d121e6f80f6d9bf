/*
 * Produces IServiceFactory instances and collects Castle interceptors, either for one type or with
 * no type. ServiceFactoryProvider attaches the registered interceptors to each factory that
 * implements IInterceptorManager.
 */
using Castle.DynamicProxy;
using TalraLio.Core.Credentials;

namespace TalraLio.Services.Factory.Interfaces
{
	public interface IServiceFactoryProvider
	{
		IServiceFactory Create(ISettingsProvider settingsProvider, ICredentialsProvider credentialsProvider);

		void RegisterInterceptor<T>(IInterceptor interceptor);
		void RegisterInterceptor(IInterceptor interceptor);

		IServiceFactory Create();

		IServiceFactory<T> Create<T>() where T : class;
	}
}
