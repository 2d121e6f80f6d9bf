/*
 * Keeps one event instance per event type. Register returns the stored instance or creates a new
 * one, which registers itself with the factories and then calls back AddToRegistry to be stored. A
 * single lock covers both the lookup and the creation, so concurrent Register calls for the same
 * type get the same instance.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Common.Events.Models;

namespace TalraLio.Client.API.Common.Events.Helpers
{
    internal class EventRegistry : IEventRegistry, IRegistrationContext
    {
        private readonly object _lock = new object();
        private readonly ISubscriptionTokenFactory _subscriptionTokenFactory;
        private readonly INotificationFactory _notificationFactory;
        private readonly IEventFactory _eventFactory;
        private readonly Dictionary<Type, IRegisteredEvent> _events;

        public EventRegistry(ISubscriptionTokenFactory subscriptionTokenFactory, INotificationFactory notificationFactory, IEventFactory eventFactory)
        {
            _events = new Dictionary<Type, IRegisteredEvent>();
            _subscriptionTokenFactory = subscriptionTokenFactory;
            _notificationFactory = notificationFactory;
            _eventFactory = eventFactory;
        }

        public TEvent Register<TEvent>() where TEvent : class, IRegisteredEvent, new()
        {
            lock (_lock)
            {
                var registeredEvent = Retrieve<TEvent>();
                // CreateAndRegister runs inside this lock; AddToRegistry, called back by the
                // event, takes no lock of its own and relies on this one being held.
                registeredEvent ??= CreateAndRegister<TEvent>();
                return registeredEvent;
            }
        }

        /// <summary>
        /// Reads under the lock; it returns null for an unknown type or a stored event of a
        /// different type.
        /// </summary>
        public TEvent Retrieve<TEvent>() where TEvent : class, IRegisteredEvent, new()
        {
            lock (_lock)
            {
                return _events.ContainsKey(typeof(TEvent))
                    ? _events[typeof(TEvent)] as TEvent
                    : null;
            }
        }

        /// <summary>
        /// Keys by the runtime type, which matches typeof(TEvent) in Retrieve because the factory
        /// creates exactly TEvent; a second event of the same type throws.
        /// </summary>
        public void AddToRegistry(IRegisteredEvent registeredEvent)
        {
            if (_events.ContainsKey(registeredEvent.GetType()))
            {
                throw new InvalidOperationException(
                    $"The event of type {registeredEvent.GetType()} has already been registered");
            }

            _events.Add(registeredEvent.GetType(), registeredEvent);
        }

        private TEvent CreateAndRegister<TEvent>() where TEvent : class, IRegisteredEvent, new()
        {
            var registeredEvent = _eventFactory.Create<TEvent>();

            // Passing this as the registration context is what gets the event stored.
            registeredEvent.Register(
                _subscriptionTokenFactory,
                _notificationFactory,
                this);

            return registeredEvent;
        }
    }
}
