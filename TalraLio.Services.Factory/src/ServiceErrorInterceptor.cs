/*
 * Castle interceptor that lets an error handler observe any exception thrown further down the
 * invocation chain, then rethrows it.
 */
using System;
using Castle.DynamicProxy;

namespace TalraLio.Services.Factory
{
    public class ServiceErrorInterceptor : IInterceptor
    {
        private readonly IServiceErrorHandler _errorHandler;

        public ServiceErrorInterceptor(IServiceErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        public void Intercept(IInvocation invocation)
        {
            try
            {
                invocation.Proceed();
            }
            catch (Exception exception)
            {
                if (_errorHandler != null)
                {
                    _errorHandler.HandleException(exception);
                }

                // A bare throw keeps the original stack trace, and the handler cannot swallow the
                // exception.
                throw;
            }
        }
    }
}
