/*
 * Holds the subscribers of one event type, keyed by subscription token, and fires them on publish.
 * An event must be registered exactly once before Subscribe works; registering stores the token
 * and notification factories and adds the event to the registry. Publish fires a copy of the
 * subscriber list outside the lock and drops each subscriber whose notification reports that it is
 * no longer alive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Events.Helpers;

namespace TalraLio.Client.API.Common.Events.Models
{
    internal abstract class DistributedEventBase<TPayload> : IDistributedEvent<TPayload>
    {
        /// <summary>
        /// Guards the registration flag and every access to the subscriber dictionary.
        /// </summary>
        private object _lock = new object();
        private ISubscriptionTokenFactory _subscriptionTokenFactory;
        private INotificationFactory _notificationFactory;
        private bool _registered;
        private readonly Dictionary<EventSubscriptionToken, INotification<TPayload>> _subscribers;

        protected DistributedEventBase()
        {
            _subscribers = new Dictionary<EventSubscriptionToken, INotification<TPayload>>();
        }

        public void Register(
            ISubscriptionTokenFactory subscriptionTokenFactory,
            INotificationFactory notificationFactory,
            IRegistrationContext registrationContext)
        {
            lock (_lock)
            {
                // A second Register on the same instance throws, even when it comes from another
                // registry.
                if (_registered)
                {
                    throw new InvalidOperationException(
                        $"Event type {GetType().Name} has already been registered.");
                }

                _subscriptionTokenFactory = subscriptionTokenFactory;
                _notificationFactory = notificationFactory;
                registrationContext.AddToRegistry(this);
                _registered = true;
            }
        }

        public void Unsubscribe(EventSubscriptionToken eventSubscriptionToken)
        {
            lock (_lock)
            {
                if (_subscribers.ContainsKey(eventSubscriptionToken))
                {
                    // Unknown or already removed tokens are ignored, so unsubscribing twice does
                    // nothing.
                    _subscribers.Remove(eventSubscriptionToken);
                }
            }
        }

        public void Publish(TPayload payload, bool allowAsync)
        {
            List<KeyValuePair<EventSubscriptionToken, INotification<TPayload>>> snapshot;
            lock (_lock)
            {
                // Subscribers are fired from a copy taken under the lock, so a handler can
                // subscribe or unsubscribe during publishing without changing the collection being
                // iterated, and other threads aren't held on the lock while handlers run.
                snapshot = _subscribers.ToList();
            }

            foreach (var pair in snapshot)
            {
                var subscriber = pair.Value;
                if (subscriber == null)
                {
                    continue;
                }

                // Fire returns false only when the action or the filter is gone, not when the
                // filter rejects the payload; such subscribers are removed by their key.
                if (!subscriber.Fire(payload, allowAsync))
                {
                    lock (_lock)
                    {
                        _subscribers.Remove(pair.Key);
                    }
                }
            }
        }

        public EventSubscriptionToken Subscribe(Action<TPayload> action, Predicate<TPayload> filter, TaskScheduler taskScheduler)
        {
            ThrowIfNotRegistered();
            // The token and the notification are built outside the lock; only the dictionary
            // insert needs it.
            var token = _subscriptionTokenFactory.Create(this);
            var subscription = _notificationFactory.Create(action, filter, taskScheduler);
            lock (_lock)
            {
                _subscribers.Add(token, subscription);
            }

            return token;
        }

        private void ThrowIfNotRegistered()
        {
            lock (_lock)
            {
                if (!_registered)
                {
                    throw new InvalidOperationException(
                        $"Event type {GetType().Name} has not been registered.");
                }
            }
        }
    }
}
