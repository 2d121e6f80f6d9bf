/*
 * Calls an offline callback when a proxied call fails because the endpoint cannot be reached or
 * because the service returns a ServiceOff fault, then rethrows so callers still see the failure.
 * Other exceptions pass through without the callback.
 */
using System;
using TalraLio.Services.Common;
using TalraLio.Services.Common.Faults;
using TalraLio.Services.Factory.Interfaces;
using Castle.DynamicProxy;
using System.ServiceModel;

namespace TalraLio.Services.Factory.Interceptors
{
    public class ProxyOfflineInterceptor : IInterceptor
    {
        private readonly Action<Exception> _offlineAction;

        public ProxyOfflineInterceptor(Action<Exception> offlineAction)
        {
            if (offlineAction == null) throw new ArgumentNullException("offlineAction");

            _offlineAction = offlineAction;
        }

        public void Intercept(IInvocation invocation)
        {
            try
            {
                invocation.Proceed();
            }
            catch (EndpointNotFoundException ex)
            {
                _offlineAction(ex);
                throw;
            }
            catch (FaultException<ServiceFault> ex) when (ex.Detail.ErrorCode == ServiceFaultCode.ServiceOff)
            {
                _offlineAction(ex);
                throw;
            }
        }
    }
}
