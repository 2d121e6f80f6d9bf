/*
 * A Castle DynamicProxy interceptor that reports any exception from the proxied call to an
 * IServiceErrorHandler and then rethrows it.
 */
using System;
using Castle.DynamicProxy;

namespace TalraLio.Services.Factory.Interceptors.Legacy
{
    public class ProxyErrorInterceptor : IInterceptor
    {
        private readonly IServiceErrorHandler _errorHandler;

        public ProxyErrorInterceptor(IServiceErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public void Intercept(IInvocation invocation)
        {
            try
            {
                invocation.Proceed();
            }
            catch (Exception ex)
            {
                _errorHandler.HandleException(ex);
                // The bare throw keeps the original exception and stack trace for the caller once
                // the handler has run.
                throw;
            }
        }
    }
}
