/*
 * Prism event CancelOutboxTasksEvent with an empty payload, used purely as a signal with no data.
 */
using TalraLio.Client.Infrastructure.Events;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    public class CancelOutboxTasksEventArgs
    {
        public CancelOutboxTasksEventArgs()
        {
        }
    }

    public class CancelOutboxTasksEvent : PubSubEvent<CancelOutboxTasksEventArgs>
    {
    }
}
