/*
 * Keeps one channel open across calls on a proxy of T. It creates the channel on first use and
 * closes it when Dispose is called, after which every call throws ObjectDisposedException.
 * Contract calls are traced as activities. When autoReconnect is on, the channel is replaced
 * before a call if it is faulted, and replaced once more with a single retry if the call fails
 * with a connection reset, a connection abort or a ProtocolException. Other calls go straight to
 * the current channel. Reflection wrappers are stripped so callers see the service's own
 * exception.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Versioning;
using System.ServiceModel;
using System.Text;
using TalraLio.Diagnostics;
using TalraLio.Services.Factory.Interfaces;
using Castle.DynamicProxy;

namespace TalraLio.Services.Factory.Interceptors
{
    public class ProxyKeepAliveInterceptor<T> : ProxyInterceptor<T>
        where T : class
    {
        private readonly bool _autoReconnect;
        private T _channel;

        /// <summary>
        /// Only these two socket errors count as recoverable. Any other socket error is passed on
        /// without a retry.
        /// </summary>
        private readonly SocketError[] RecoverableSocketErrors = new[]
        {
            SocketError.ConnectionReset,
            SocketError.ConnectionAborted
        };

        public ProxyKeepAliveInterceptor(IChannelFactoryWrapper<T> channelFactory, bool autoReconnect = false)
            : base(channelFactory)
        {
            _autoReconnect = autoReconnect;
        }

        public override void Intercept(IInvocation invocation)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(typeof(T).Name);
            }

            if (DisposeRequested(invocation))
            {
                CloseChannel(_channel);
                _disposed = true;
                return;
            }

            if (_channel == null)
            {
                // With no channel yet, a query for State returns Closed instead of opening a
                // channel just to report on it.
                if (invocation.Method.DeclaringType == typeof(ICommunicationObject)
                    && invocation.Method.Name.Equals("get_State"))
                {
                    invocation.ReturnValue = CommunicationState.Closed;
                    return;
                }

                _channel = CreateChannel();
            }

            if (ShouldProcess(invocation))
            {
                Process(invocation);
            }
            else
            {
                InvokeAndUnwrapError(invocation);
            }
        }

        protected override void CloseChannel(T channel)
        {
            base.CloseChannel(channel);
            // Clearing the field makes the next call create a fresh channel.
            _channel = default(T);
        }

        private void InvokeAndUnwrapError(IInvocation invocation)
        {
            try
            {
                invocation.ReturnValue = invocation.Method.Invoke(_channel, invocation.Arguments);
            }
            catch (Exception e)
            {
                // Method.Invoke wraps the service's exception in TargetInvocationException. The
                // inner exception is traced and thrown instead, so callers and the reconnect
                // filter see its real type.
                var error = (e as System.Reflection.TargetInvocationException)?.InnerException ?? e;

                TraceError(error);
                throw error;
            }
        }

        private void Process(IInvocation invocation)
        {
            using (DiagnosticsTrace.TraceActivity($"BHServiceCall - {invocation.Method.DeclaringType.Name}.{invocation.Method.Name}"))
            {
                DiagnosticsTrace.Debug($"ChannelState: {(_channel as IClientChannel)?.State}, Reconnect: {_autoReconnect}");

                // A faulted channel would fail the call, so it is replaced before the first
                // attempt.
                if (_autoReconnect && (_channel as IClientChannel).State == CommunicationState.Faulted)
                {
                    DiagnosticsTrace.Debug("Reconnecting before call...");
                    Reconnect();
                }

                try
                {
                    InvokeAndUnwrapError(invocation);
                }
                catch (Exception e) when (_autoReconnect && ShouldReconnect(e))
                {
                    DiagnosticsTrace.Debug("Reconnecting...");
                    Reconnect();

                    DiagnosticsTrace.Debug("Retrying...");
                    InvokeAndUnwrapError(invocation);
                }
            }
        }

        private bool ShouldReconnect(Exception e)
        {
            // GetBaseException walks to the innermost exception, so a SocketException wrapped in a
            // CommunicationException still counts. For example, ConnectionReset qualifies and
            // TimedOut does not.
            return ((e.GetBaseException() as SocketException) is SocketException socketException
                     && RecoverableSocketErrors.Contains(socketException.SocketErrorCode))
                || e is ProtocolException;
        }

        private void TraceError(Exception e)
        {
            // Collects the channel state, any socket error code, the HResult and the full
            // exception into a single error trace entry.
            var buffer = new StringBuilder();
            buffer.AppendLine($"ChannelState: {(_channel as IClientChannel)?.State}");

            if ((e.GetBaseException() as SocketException) is SocketException socketException)
            {
                buffer.AppendLine($"SocketErrorCode: {socketException.SocketErrorCode}");
            }

            buffer.AppendLine($"HResult: {e.HResult}");
            buffer.AppendLine($"Exception: {e}");

            DiagnosticsTrace.Error(buffer.ToString());
        }

        private void Reconnect()
        {
            // CloseChannel aborts a faulted channel rather than closing it and clears the field
            // before the new channel is assigned.
            CloseChannel(_channel);
            _channel = CreateChannel();
        }
    }
}
