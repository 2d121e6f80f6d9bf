/*
 * Supplies one fixed service timeout: the receive timeout of a secure binding, read once in the
 * constructor and returned unchanged on every call.
 */
using System;
using System.Diagnostics.CodeAnalysis; using TalraLio.Client.Services.Common.CustomBindings;

namespace TalraLio.Client.Module.Services.Helpers
{
    public interface ITimeoutProvider
    {
        TimeSpan GetServiceTimeout();
    }

    [ExcludeFromCodeCoverage]
    public class TimeoutProvider : ITimeoutProvider
    {
        private readonly TimeSpan _timeout;

        public TimeoutProvider(IBindingFactory bindingFactory)
        {
            if (bindingFactory == null) { throw new ArgumentNullException("bindingFactory"); }

            // A binding is created here only to read its receive timeout.
            _timeout = bindingFactory.CreateSecureBinding().ReceiveTimeout;
        }

        public TimeSpan GetServiceTimeout()
        {
            return _timeout;
        }
    }
}
