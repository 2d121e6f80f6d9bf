/*
 * Prism event with an empty payload, published purely as a signal with no data.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class DeleteTasksEventArgs
    {
        public DeleteTasksEventArgs()
        {
        }
    }

    public class DeleteTasksEvent : PubSubEvent<DeleteTasksEventArgs>
    {
    }
}
