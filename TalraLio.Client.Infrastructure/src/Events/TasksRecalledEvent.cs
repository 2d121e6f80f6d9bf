/*
 * Prism event carrying a dictionary that maps string keys to lists of Guids. The dictionary stays
 * null unless a publisher assigns it.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.Generic;

namespace TalraLio.Client.Infrastructure.Events
{
    public class TasksRecalledEventArgs
    {
        public Dictionary<string, List<Guid>> RecalledTasks { get; set; }
    }

    public class TasksRecalledEvent : PubSubEvent<TasksRecalledEventArgs>
    {
    }
}
