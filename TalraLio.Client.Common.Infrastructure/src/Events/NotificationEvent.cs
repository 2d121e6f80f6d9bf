/*
 * Prism pub-sub event that hands a Prism INotification object to subscribers.
 */
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class NotificationEvent : PubSubEvent<INotification> { }
}
