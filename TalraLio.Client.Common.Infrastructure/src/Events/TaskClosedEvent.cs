/*
 * Prism pub-sub event carrying a TaskClosedEventArgs payload to subscribers.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class TaskClosedEvent : PubSubEvent<TaskClosedEventArgs>
    {
    }
}
