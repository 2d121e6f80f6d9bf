/*
 * Prism event carrying a parent session id and task parameters. Both are settable and are not
 * validated here.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using System;

namespace TalraLio.Client.Infrastructure.Events
{
    public class TaskSplitEventArgs
    {
        public Guid ParentSessionId { get; set; }
        public TalraLio.Client.API.Model.TaskParameters TaskParameters { get; set; }
    }

    public class TaskSplitEvent : PubSubEvent<TaskSplitEventArgs>
    {
    }
}
