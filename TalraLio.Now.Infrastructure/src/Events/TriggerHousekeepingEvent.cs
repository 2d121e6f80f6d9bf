/*
 * Prism pub/sub event whose args carry a task Guid; the only constructor takes that Guid, so every
 * args instance is created with one.
 */
using System;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Now.Infrastructure.Events
{
    public class TriggerHousekeepingEvent : PubSubEvent<TriggerHousekeepingEventArgs>
    {

    }

    public class TriggerHousekeepingEventArgs
    {
        public Guid TaskId { get; set; }

        public TriggerHousekeepingEventArgs(Guid taskId)
        {
            TaskId = taskId;
        }
    }
}
