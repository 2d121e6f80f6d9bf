/*
 * Shortcuts over an event's own methods. Subscribing without a filter uses a predicate that
 * accepts every payload, an audience subscribes its own interest check and handler, and the
 * one-argument Publish fires synchronously by passing allowAsync false.
 */
using System;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Common.Events.Models
{
    internal static class DistributedEventExtensions
    {
        public static EventSubscriptionToken Subscribe<TPayload>(this IDistributedEvent<TPayload> distributedEvent, Action<TPayload> action, TaskScheduler taskScheduler)
        {
            return distributedEvent.Subscribe(action, payload => true, taskScheduler);
        }

        public static EventSubscriptionToken Subscribe<TPayload>(this IDistributedEvent<TPayload> distributedEvent, IEventAudience<TPayload> audience, TaskScheduler taskScheduler)
        {
            return distributedEvent.Subscribe(audience.OnEventReceived, audience.IsInterested, taskScheduler);
        }

        public static void Publish<TPayload>(this IDistributedEvent<TPayload> distributedEvent, TPayload payload)
        {
            distributedEvent.Publish(payload, false);
        }
    }
}
