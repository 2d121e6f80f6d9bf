/*
 * Prism pub-sub event whose payload carries one settable task Guid, TaskId.
 */
using System;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class TaskMergedEvent : PubSubEvent<TaskMergedEventArgs> { }

    public class TaskMergedEventArgs
    {
        public Guid TaskId { get; set; }
    }
}
