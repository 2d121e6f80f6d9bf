/*
 * Prism event with an empty payload, carrying no data beyond the signal itself.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class RecallTasksEventArgs
    {
        public RecallTasksEventArgs()
        {
        }
    }

    public class RecallTasksEvent : PubSubEvent<RecallTasksEventArgs>
    {
    }
}
