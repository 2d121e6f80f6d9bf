/*
 * Forwards each call unchanged to the same-named BindingContext method, so code that depends on
 * IBindingContextWrapper reaches the binding stack through an interface.
 */
using System.ServiceModel.Channels;

namespace TalraLio.Services.Factory.Wrappers
{
    internal class BindingContextWrapper : IBindingContextWrapper
    {
        public T GetInnerProperty<T>(BindingContext context) where T : class
        {
            return context.GetInnerProperty<T>();
        }

        public bool CanBuildInnerChannelFactory<TChannel>(BindingContext context)
        {
            return context.CanBuildInnerChannelFactory<TChannel>();
        }

        public IChannelFactory<TChannel> BuildInnerChannelFactory<TChannel>(BindingContext context)
        {
            return context.BuildInnerChannelFactory<TChannel>();
        }
    }
}
