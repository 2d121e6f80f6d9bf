using System.ServiceModel.Channels;
using TalraLio.Core.Credentials;

namespace TalraLio.Services.Factory.Interfaces
{
	public interface IChannelFactoryProvider
	{
		/// <summary>
		/// Gets a factory that will produce proxies based on the standard bindings
		/// </summary>
		IChannelFactory<TService> GetChannelFactory<TService>(ISettingsProvider settingsProvider, ICredentialsProvider credentialsProvider, bool useIdentityConfiguration)
			where TService : class;

		/// <summary>
		/// Gets a factory that will produce proxies based on the standard bindings with a call back contract
		/// </summary>
		IChannelFactory<TService> GetChannelFactory<TService, TCallback>(ISettingsProvider settingsProvider, ICredentialsProvider credentialsProvider, bool useIdentityConfiguration)
			where TService : class
			where TCallback : class;

		/// <summary>
		/// Drops cached channel factories, so the next request builds new ones.
		/// </summary>
		void ClearCache();
	}
}
