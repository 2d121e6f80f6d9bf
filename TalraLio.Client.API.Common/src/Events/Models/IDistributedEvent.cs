/*
 * An event that can be registered, subscribed to with a filter and scheduler, published to and
 * unsubscribed from.
 */
using System;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Common.Events.Models
{
    internal interface IDistributedEvent<T> : ISubscribable, IRegisteredEvent
    {
        void Publish(T payload, bool allowAsync);
        EventSubscriptionToken Subscribe(Action<T> action, Predicate<T> filter, TaskScheduler taskScheduler);
    }
}
