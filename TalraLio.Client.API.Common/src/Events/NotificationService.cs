/*
 * Hands typed publish and subscribe calls to one event object per event type, which is fetched
 * from the registry or registered there on first use under a lock. Subscribe without a scheduler
 * passes on the one given to the constructor. Unsubscribe only disposes the token.
 */
using TalraLio.Client.API.Common.Events.Helpers;
using TalraLio.Client.API.Common.Events.Models;
using System;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Common.Events;

internal class NotificationService : INotificationService
{
    private readonly IEventRegistry _eventRegistry;
    private readonly object _registrationLock = new object();
    /// <summary>
    /// Scheduler for subscriptions that do not name their own.
    /// </summary>
    private readonly TaskScheduler _taskScheduler;

    public NotificationService(IEventRegistry eventRegistry, TaskScheduler taskScheduler)
    {
        _eventRegistry = eventRegistry;
        _taskScheduler = taskScheduler;
    }

    public EventSubscriptionToken Subscribe<TEvent, TPayload>(Action<TPayload> action, Predicate<TPayload> filter)
        where TEvent : class, IDistributedEvent<TPayload>, new()
    {
        // Uses the scheduler given to the constructor.
        return GetEvent<TEvent>().Subscribe(action, filter, _taskScheduler);
    }

    public EventSubscriptionToken Subscribe<TEvent, TPayload>(Action<TPayload> action, Predicate<TPayload> filter, TaskScheduler taskScheduler)
        where TEvent : class, IDistributedEvent<TPayload>, new()
    {
        return GetEvent<TEvent>().Subscribe(action, filter, taskScheduler);
    }

    /// <summary>
    /// GetEvent registers the event type if it is missing, so publishing before anyone has
    /// subscribed still creates the event object. The payload and allowAsync go to it unchanged.
    /// </summary>
    public void Publish<TEvent, TPayload>(TPayload payload, bool allowAsync)
        where TEvent : class, IDistributedEvent<TPayload>, new()
    {
        GetEvent<TEvent>().Publish(payload, allowAsync);
    }

    public void Unsubscribe(EventSubscriptionToken eventSubscriptionToken)
    {
        if (eventSubscriptionToken == null)
        {
            throw new ArgumentNullException("eventSubscriptionToken");
        }
        // Disposing the token unsubscribes it. Passing the same token twice throws
        // ObjectDisposedException.
        eventSubscriptionToken.Dispose();
    }

    public TEvent GetEvent<TEvent>() where TEvent : class, IRegisteredEvent, new()
    {
        // Makes retrieve-or-register atomic, so two threads asking for the same event type on this
        // service get one registration.
        lock (_registrationLock)
        {
            TEvent evnt = _eventRegistry.Retrieve<TEvent>();
            // A null from Retrieve is taken to mean that the type has no event yet, so Register's
            // result is returned instead.
            if (evnt == null)
            {
                evnt = _eventRegistry.Register<TEvent>();
            }
            return evnt;
        }
    }
}
