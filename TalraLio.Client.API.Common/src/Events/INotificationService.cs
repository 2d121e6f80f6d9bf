/*
 * Front for the event system: subscribe to an event type with an action and a filter, optionally
 * on a task scheduler, publish a payload to it, unsubscribe by token, or fetch the registered
 * event instance.
 */
using System;
using System.Threading.Tasks;
using TalraLio.Client.API.Common.Events.Models;

namespace TalraLio.Client.API.Common.Events
{
    internal interface INotificationService
    {
        EventSubscriptionToken Subscribe<TEvent, TPayload>(Action<TPayload> action, Predicate<TPayload> filter) where TEvent : class, IDistributedEvent<TPayload>, new();
        EventSubscriptionToken Subscribe<TEvent, TPayload>(Action<TPayload> action, Predicate<TPayload> filter, TaskScheduler taskScheduler) where TEvent : class, IDistributedEvent<TPayload>, new();
        void Publish<TEvent, TPayload>(TPayload payload, bool allowAsync) where TEvent : class, IDistributedEvent<TPayload>, new();
        void Unsubscribe(EventSubscriptionToken eventSubscriptionToken);
        TEvent GetEvent<TEvent>() where TEvent : class, IRegisteredEvent, new();
    }
}
