using TalraLio.Client.API.Common.Events.Models;
using System;
using System.Threading.Tasks;

namespace TalraLio.Client.API.Common.Events;

internal static class NotificationServiceExtensions
{
    /// <summary>
    /// Convenience method for subscribing without a filter. 
    /// </summary>
    /// <typeparam name="TEvent">The event type</typeparam>
    /// <typeparam name="TPayload">The payload type of the event.</typeparam>
    /// <param name="notificationService">The service through which payloads are published and the subscription is made.</param>
    /// <param name="action">The action to be performed when the event is published.</param>
    /// <returns>A <see cref="EventSubscriptionToken"/>, which can be later used to unsubscribe from the event..</returns>
    public static EventSubscriptionToken Subscribe<TEvent, TPayload>(this INotificationService notificationService, Action<TPayload> action) 
        where TEvent : class, IDistributedEvent<TPayload>, new()
    {
        // The filter accepts every payload, so the action runs on each publication.
        return notificationService.Subscribe<TEvent, TPayload>(action, payload => true);
    }

    /// <summary>
    /// Convenience method for subscribing wrapping an audience with IsInterested functionality.
    /// </summary>
    /// <typeparam name="TEvent">The event type.</typeparam>
    /// <typeparam name="TPayload">The payload type of the event.</typeparam>
    /// <param name="notificationService">The service through which payloads are published and the subscription is made.</param>
    /// <param name="audience">The audience to which the event parameter will be forwarded.</param>
    /// <returns>A <see cref="EventSubscriptionToken"/>, which can be later used to unsubscribe from the event..</returns>
    public static EventSubscriptionToken Subscribe<TEvent, TPayload>(this INotificationService notificationService, IEventAudience<TPayload> audience)
        where TEvent : class, IDistributedEvent<TPayload>, new()
    {
        // The audience's IsInterested acts as the filter, and OnEventReceived runs only for
        // payloads it accepts.
        return notificationService.Subscribe<TEvent, TPayload>(audience.OnEventReceived, audience.IsInterested);
    }

    /// <summary>
    /// Convenience method to subscription without a filter.
    /// </summary>
    /// <typeparam name="TEvent">The event type</typeparam>
    /// <typeparam name="TPayload">The payload type of the event.</typeparam>
    /// <param name="notificationService">The service through which payloads are published and the subscription is made.</param>
    /// <param name="action">The action to be performed when the event is published.</param>
    /// <param name="taskScheduler">The scheduler on which the subscription will be executed. Subscriptions are by default executed 
    /// on the thread in which they are published.</param>
    /// <returns>A <see cref="EventSubscriptionToken"/>, which can be later used to unsubscribe from the event..</returns>
    public static EventSubscriptionToken Subscribe<TEvent, TPayload>(this INotificationService notificationService, Action<TPayload> action, TaskScheduler taskScheduler)
        where TEvent : class, IDistributedEvent<TPayload>, new()
    {
        // Same as the filterless overload, but the caller picks the scheduler in place of the
        // service's default one.
        return notificationService.Subscribe<TEvent, TPayload>(action, payload => true, taskScheduler);
    }

    /// <summary>
    /// Convenience method for subscribing wrapping an audience with IsInterested functionality.
    /// </summary>
    /// <typeparam name="TEvent">The event type.</typeparam>
    /// <typeparam name="TPayload">The payload type of the event.</typeparam>
    /// <param name="notificationService">The service through which payloads are published and the subscription is made.</param>
    /// <param name="audience">The audience to which the event parameter will be forwarded.</param>
    /// <param name="taskScheduler">The scheduler on which the subscription will be executed. Subscriptions are by default executed 
    /// on the thread in which they are published.</param>
    /// <returns>A <see cref="EventSubscriptionToken"/>, which can be later used to unsubscribe from the event..</returns>
    public static EventSubscriptionToken Subscribe<TEvent, TPayload>(this INotificationService notificationService, IEventAudience<TPayload> audience, TaskScheduler taskScheduler)
        where TEvent : class, IDistributedEvent<TPayload>, new()
    {
        // Audience filtering as above, with callbacks run on the given scheduler.
        return notificationService.Subscribe<TEvent, TPayload>(audience.OnEventReceived, audience.IsInterested, taskScheduler);
    }

    /// <summary>
    /// Convenience method for publishing synchronously.
    /// </summary>
    /// <typeparam name="TEvent">The event type.</typeparam>
    /// <typeparam name="TPayload">The payload type of the event.</typeparam>
    /// <param name="notificationService">The service through which payloads are published and the subscription is made.</param>
    /// <param name="payload">The payload for the publication.</param>
    public static void Publish<TEvent, TPayload>(this INotificationService notificationService, TPayload payload)
        where TEvent : class, IDistributedEvent<TPayload>, new()
    {
        // Passes allowAsync as false, so every publish made through this overload is a synchronous
        // request.
        notificationService.Publish<TEvent, TPayload>(payload, false);
    }
}
