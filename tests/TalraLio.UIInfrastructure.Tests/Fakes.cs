using System;
using System.Collections.Generic;
using Castle.DynamicProxy;

namespace TalraLio.UIInfrastructure.Tests
{
    /// <summary>
    /// Interface fakes for the tests: each call is recorded and answered by the handler given for
    /// the method's name (a generic method by its name too, e.g. "GetService"); unhandled calls
    /// return the return type's default.
    /// </summary>
    internal sealed class Fake : IInterceptor
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();
        private readonly Dictionary<string, Func<IInvocation, object>> _handlers = new Dictionary<string, Func<IInvocation, object>>();

        public List<string> Calls { get; } = new List<string>();

        public Fake On(string methodName, Func<IInvocation, object> handler)
        {
            _handlers[methodName] = handler;
            return this;
        }

        public T As<T>() where T : class
        {
            return Generator.CreateInterfaceProxyWithoutTarget<T>(this);
        }

        public void Intercept(IInvocation invocation)
        {
            Calls.Add(invocation.Method.Name);
            if (_handlers.TryGetValue(invocation.Method.Name, out var handler))
            {
                invocation.ReturnValue = handler(invocation);
            }
            else if (invocation.Method.ReturnType.IsValueType && invocation.Method.ReturnType != typeof(void))
            {
                invocation.ReturnValue = Activator.CreateInstance(invocation.Method.ReturnType);
            }
        }
    }
}
