/*
 * Exposes ChannelFactory<T>.CreateChannel behind IChannelFactoryWrapper<T>, so the proxy
 * interceptors get channels through an interface. CreateChannel is virtual so subclasses such as
 * the token wrapper can change how each channel is created.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Services.Factory.Interfaces;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace TalraLio.Services.Factory.Wrappers
{
    [ExcludeFromCodeCoverage]
    public class ChannelFactoryWrapper<T> : IChannelFactoryWrapper<T> where T : class
    {
        protected readonly ChannelFactory<T> _channelFactory;

        public ChannelFactoryWrapper(IChannelFactory<T> channelFactory)
        {
            if (channelFactory == null)
            {
                throw new ArgumentNullException();
            }

            _channelFactory = channelFactory as ChannelFactory<T>;
        }

        public virtual T CreateChannel()
        {
            return _channelFactory.CreateChannel();
        }
    }
}
