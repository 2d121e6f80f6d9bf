using System;
using System.Reflection;

namespace TalraLio.Client.API.Common.Events
{
    /// <summary>
    /// Holds a delegate either strongly (keepReferenceAlive) or weakly. A weakly held instance
    /// delegate lets its target be collected; Target is then null. Static methods have no target
    /// and stay available.
    /// </summary>
    public class DelegateReference : IDelegateReference
    {
        private readonly Delegate _delegate;
        private readonly WeakReference _weakTarget;
        private readonly MethodInfo _method;
        private readonly Type _delegateType;

        public DelegateReference(Delegate @delegate, bool keepReferenceAlive)
        {
            if (@delegate == null) throw new ArgumentNullException(nameof(@delegate));

            if (keepReferenceAlive)
            {
                _delegate = @delegate;
            }
            else
            {
                _weakTarget = new WeakReference(@delegate.Target);
                _method = @delegate.Method;
                _delegateType = @delegate.GetType();
            }
        }

        public Delegate Target => _delegate ?? TryGetDelegate();

        private Delegate TryGetDelegate()
        {
            if (_method.IsStatic)
            {
                return Delegate.CreateDelegate(_delegateType, null, _method);
            }

            var target = _weakTarget.Target;
            return target != null ? Delegate.CreateDelegate(_delegateType, target, _method) : null;
        }
    }
}
