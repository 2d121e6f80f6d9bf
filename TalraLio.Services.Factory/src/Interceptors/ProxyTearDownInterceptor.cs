/*
 * Opens a fresh channel for each call on the proxy and closes it as soon as that call returns or
 * fails, so no channel outlives a single call. Disposing the proxy only sets the flag, because no
 * channel is kept between calls.
 */
using System;
using TalraLio.Services.Factory.Interfaces;
using Castle.DynamicProxy;

namespace TalraLio.Services.Factory.Interceptors
{
    public class ProxyTearDownInterceptor<T> : ProxyInterceptor<T>
        where T : class
    {
        public ProxyTearDownInterceptor(IChannelFactoryWrapper<T> channelFactory)
            : base(channelFactory)
        {
        }

        public override void Intercept(IInvocation invocation)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(typeof(T).Name);
            }

            if (DisposeRequested(invocation))
            {
                _disposed = true;
                return;
            }

            var channel = CreateChannel();

            try
            {
                invocation.ReturnValue = invocation.Method.Invoke(channel, invocation.Arguments);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                // The service's own exception is thrown in place of the reflection wrapper. The
                // finally block still closes the channel.
                throw ex.InnerException ?? ex;
            }
            finally
            {
                CloseChannel(channel);
            }
        }
    }
}
