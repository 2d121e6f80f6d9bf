// Stand-in for Prism 5 Microsoft.Practices.Prism.PubSubEvents (IEventAggregator, EventAggregator, PubSubEvent<T>,
// SubscriptionToken, ThreadOption): written from the calls in TalraLio's parts; events reach their subscribers for real.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Practices.Prism.PubSubEvents
{
    public enum ThreadOption { PublisherThread, UIThread, BackgroundThread }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        // The context of the thread that builds the aggregator (the UI thread at start) serves ThreadOption.UIThread.
        private readonly SynchronizationContext _uiContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var e))
                {
                    e = new TEventType { SynchronizationContext = _uiContext };
                    _events[typeof(TEventType)] = e;
                }
                return (TEventType)e;
            }
        }
    }

    public sealed class SubscriptionToken : IEquatable<SubscriptionToken>, IDisposable
    {
        private readonly Guid _id = Guid.NewGuid();
        private Action<SubscriptionToken> _unsubscribe;

        public SubscriptionToken(Action<SubscriptionToken> unsubscribeAction) { _unsubscribe = unsubscribeAction; }

        public bool Equals(SubscriptionToken other) => other != null && other._id == _id;
        public override bool Equals(object obj) => Equals(obj as SubscriptionToken);
        public override int GetHashCode() => _id.GetHashCode();

        public void Dispose()
        {
            _unsubscribe?.Invoke(this);
            _unsubscribe = null;
        }
    }

    /// <summary>Holds a delegate strongly, or weakly (its target) when the subscriber is not kept alive.</summary>
    internal sealed class DelegateHolder
    {
        private readonly Delegate _strong;
        private readonly WeakReference _target;
        private readonly MethodInfo _method;
        private readonly Type _delegateType;

        public DelegateHolder(Delegate d, bool keepAlive)
        {
            if (d == null) throw new ArgumentNullException(nameof(d));
            if (keepAlive || d.Target == null) _strong = d;
            else { _target = new WeakReference(d.Target); _method = d.Method; _delegateType = d.GetType(); }
        }

        public Delegate Target
        {
            get
            {
                if (_strong != null) return _strong;
                var t = _target.Target;
                return t == null ? null : Delegate.CreateDelegate(_delegateType, t, _method);
            }
        }

        public bool Is(Delegate d)
        {
            if (_strong != null) return _strong.Equals(d);
            return d != null && ReferenceEquals(_target.Target, d.Target) && _method == d.Method;
        }
    }

    public abstract class EventBase
    {
        internal readonly List<Subscription> Subscriptions = new List<Subscription>();

        public SynchronizationContext SynchronizationContext { get; set; }

        internal abstract class Subscription
        {
            public SubscriptionToken Token;
            public ThreadOption ThreadOption;
            public abstract bool Alive { get; }
        }

        protected void RemoveToken(SubscriptionToken token)
        {
            lock (Subscriptions) Subscriptions.RemoveAll(s => s.Token.Equals(token));
        }

        public virtual void Unsubscribe(SubscriptionToken token) => RemoveToken(token);

        public virtual bool Contains(SubscriptionToken token)
        {
            lock (Subscriptions) return Subscriptions.Any(s => s.Token.Equals(token));
        }

        internal List<Subscription> LiveSubscriptions()
        {
            lock (Subscriptions)
            {
                Subscriptions.RemoveAll(s => !s.Alive);
                return Subscriptions.ToList();
            }
        }

        internal void Dispatch(ThreadOption option, Action call)
        {
            switch (option)
            {
                case ThreadOption.BackgroundThread:
                    Task.Run(call);
                    break;
                case ThreadOption.UIThread:
                    var ctx = SynchronizationContext;
                    // Unlike Prism, which always posts a UIThread subscriber's call to the
                    // captured context, this stub runs it inline when there is no context or the
                    // publisher is already on that context.
                    if (ctx == null || ctx == SynchronizationContext.Current) call();
                    else ctx.Post(_ => call(), null);
                    break;
                default:
                    call();
                    break;
            }
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        private sealed class PayloadSubscription : Subscription
        {
            public DelegateHolder Action;
            public DelegateHolder Filter;
            public override bool Alive => Action.Target != null && (Filter == null || Filter.Target != null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread);
        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive) => Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption) => Subscribe(action, threadOption, false);
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive) => Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);

        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            // Prism throws InvalidOperationException for a UIThread subscription when the
            // aggregator was not built on the UI thread; this stub instead takes the subscriber's
            // current context, which may also be null.
            if (threadOption == ThreadOption.UIThread && SynchronizationContext == null)
                SynchronizationContext = SynchronizationContext.Current;
            var s = new PayloadSubscription
            {
                Action = new DelegateHolder(action, keepSubscriberReferenceAlive),
                Filter = filter == null ? null : new DelegateHolder(filter, keepSubscriberReferenceAlive),
                ThreadOption = threadOption,
            };
            s.Token = new SubscriptionToken(RemoveToken);
            lock (Subscriptions) Subscriptions.Add(s);
            return s.Token;
        }

        public virtual void Publish(TPayload payload)
        {
            foreach (PayloadSubscription s in LiveSubscriptions())
            {
                var action = (Action<TPayload>)s.Action.Target;
                var filter = (Predicate<TPayload>)s.Filter?.Target;
                if (action == null || (filter != null && !filter(payload))) continue;
                Dispatch(s.ThreadOption, () => action(payload));
            }
        }

        public virtual void Unsubscribe(Action<TPayload> subscriber)
        {
            // Prism removes only the first subscription whose action matches; this stub removes
            // every matching one.
            lock (Subscriptions) Subscriptions.RemoveAll(s => ((PayloadSubscription)s).Action.Is(subscriber));
        }

        public virtual bool Contains(Action<TPayload> subscriber)
        {
            lock (Subscriptions) return Subscriptions.Any(s => ((PayloadSubscription)s).Action.Is(subscriber));
        }
    }
}
