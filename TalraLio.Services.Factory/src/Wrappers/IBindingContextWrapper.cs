/*
 * Routes BindingContext lookups of inner properties, and the building of inner channel factories,
 * through an interface.
 */
using System.ServiceModel.Channels;

namespace TalraLio.Services.Factory.Wrappers
{
	public interface IBindingContextWrapper
	{
		T GetInnerProperty<T>(BindingContext context) where T : class;

		bool CanBuildInnerChannelFactory<TChannel>(BindingContext context);

		IChannelFactory<TChannel> BuildInnerChannelFactory<TChannel>(BindingContext context);
	}
}
