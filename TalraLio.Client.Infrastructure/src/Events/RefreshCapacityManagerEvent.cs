/*
 * Prism event that reuses RefreshEventArgs, the empty payload declared alongside RefreshEvent.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class RefreshCapacityManagerEvent : PubSubEvent<RefreshEventArgs>
    {
    }
}
