/*
 * Adds and removes Castle interceptors, each optionally tied to a service type, and registers a
 * handler for offline exceptions.
 */
using System;
using Castle.DynamicProxy;

namespace TalraLio.Services.Factory.Interfaces
{
	public interface IInterceptorManager
	{
		void AddInterceptor(IInterceptor interceptor, Type serviceType = null);
		void RemoveInterceptor(IInterceptor interceptor, Type serviceType = null);
        void AddOfflineInterceptor(Action<Exception> handler);
    }
}
