/*
 * Fake is a Castle interceptor that As<T> turns into any interface: each call is logged in Calls
 * and then answered by the handler registered with On. Handlers are keyed by method name alone, so
 * overloads and generic variants share one handler and must tell calls apart themselves, for
 * example by GenericArguments.
 */
using System;
using System.Collections.Generic;
using Castle.DynamicProxy;

namespace TalraLio.Shell.Tests
{
    /// <summary>
    /// Interface fakes: each call is recorded and answered by the handler given for the method's name; unhandled
    /// calls return the return type's default.
    /// </summary>
    internal sealed class Fake : IInterceptor
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();
        private readonly Dictionary<string, Func<IInvocation, object>> _handlers = new Dictionary<string, Func<IInvocation, object>>();

        public List<IInvocation> Calls { get; } = new List<IInvocation>();

        public Fake On(string methodName, Func<IInvocation, object> handler)
        {
            // A second On for the same name replaces the earlier handler.
            _handlers[methodName] = handler;
            return this;
        }

        public T As<T>() where T : class => Generator.CreateInterfaceProxyWithoutTarget<T>(this);

        public void Intercept(IInvocation invocation)
        {
            Calls.Add(invocation);
            if (_handlers.TryGetValue(invocation.Method.Name, out var handler))
            {
                invocation.ReturnValue = handler(invocation);
            }
            else if (invocation.Method.ReturnType.IsValueType && invocation.Method.ReturnType != typeof(void))
            {
                // A value-type return left null would make the Castle proxy fail on return;
                // reference-type returns without a handler stay null.
                invocation.ReturnValue = Activator.CreateInstance(invocation.Method.ReturnType);
            }
        }
    }
}
