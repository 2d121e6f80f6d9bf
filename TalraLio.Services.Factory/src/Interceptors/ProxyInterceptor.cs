/*
 * Base for interceptors that send calls made on a proxy of service contract T to channels from an
 * IChannelFactoryWrapper. Subclasses implement Intercept. They use ShouldProcess to tell contract
 * methods from other methods, DisposeRequested to spot Dispose calls and CloseChannel to shut a
 * channel down. They set and check the shared _disposed flag themselves.
 */
using System;
using TalraLio.Services.Factory.Interfaces;
using Castle.DynamicProxy;
using System.ServiceModel;

namespace TalraLio.Services.Factory.Interceptors
{
    public abstract class ProxyInterceptor<T> : IInterceptor
        where T : class
    {
        private readonly IChannelFactoryWrapper<T> _channelFactory;
        protected bool _disposed;

        private readonly RuntimeTypeHandle _serviceTypeHandle;

        protected ProxyInterceptor(IChannelFactoryWrapper<T> channelFactory)
        {
            if (channelFactory == null)
                throw new ArgumentNullException("channelFactory");

            _channelFactory = channelFactory;
            _serviceTypeHandle = typeof(T).TypeHandle;
        }

        public virtual T CreateChannel()
        {
            return _channelFactory.CreateChannel();
        }

        protected bool ShouldProcess(IInvocation invocation)
        {
            var serviceType = Type.GetTypeFromHandle(_serviceTypeHandle);
            var invocationSourceType = Type.GetTypeFromHandle(invocation.Method.DeclaringType.TypeHandle);

            // True when the method is declared on T itself or on a type that T derives from or
            // implements, such as a base contract interface; methods of unrelated interfaces give
            // false.
            return invocation.Method.DeclaringType.TypeHandle.Equals(_serviceTypeHandle)
                || invocationSourceType.IsAssignableFrom(serviceType);
        }

        protected bool DisposeRequested(IInvocation invocation)
        {
            // Matches only methods declared by IDisposable, which in practice means Dispose.
            return invocation.Method.DeclaringType == typeof(IDisposable);
        }

        public abstract void Intercept(IInvocation invocation);

        protected virtual void CloseChannel(T channel)
        {
            if (channel is IClientChannel client)
            {
                try
                {
                    // A faulted channel cannot be closed gracefully, so Close is skipped for it.
                    // The finally block calls Abort whenever the channel has not reached Closed,
                    // including when Close throws.
                    if (client.State != CommunicationState.Faulted)
                    {
                        client.Close();
                    }
                }
                finally
                {
                    if (client.State != CommunicationState.Closed)
                    {
                        client.Abort();
                    }
                }
            }
        }
    }
}
