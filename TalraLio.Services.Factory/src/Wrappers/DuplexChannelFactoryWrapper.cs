/*
 * Creates duplex service channels that all use one callback object, so service-to-client calls on
 * every channel reach that same instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Services.Factory.Interfaces;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace TalraLio.Services.Factory.Wrappers
{
    [ExcludeFromCodeCoverage]
    internal class DuplexChannelFactoryWrapper<TService, TCallback> : IChannelFactoryWrapper<TService>
        where TService : class where TCallback : class
    {
        protected readonly DuplexChannelFactory<TService> _channelFactory;
        protected readonly TCallback _callback;

        public DuplexChannelFactoryWrapper(IChannelFactory<TService> channelFactory, TCallback callback)
        {
            if (channelFactory == null)
            {
                throw new ArgumentNullException("channelFactory");
            }

            // Both arguments are checked here, so a missing one fails at construction rather than
            // on the first CreateChannel.
            if (callback == null)
            {
                throw new ArgumentNullException("callback");
            }

            _channelFactory = channelFactory as DuplexChannelFactory<TService>;
            _callback = callback;
        }

        public virtual TService CreateChannel()
        {
            // Each call wraps the callback in a new InstanceContext, while the callback object
            // itself is shared by all channels.
            return _channelFactory.CreateChannel(new InstanceContext(_callback));
        }
    }
}
