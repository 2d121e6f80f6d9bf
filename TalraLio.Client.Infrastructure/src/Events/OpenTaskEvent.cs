/*
 * Prism event for opening a task, carrying the task object, a public TaskId field, task options
 * and a split-mode flag.
 */
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism.PubSubEvents;
using System;

namespace TalraLio.Client.Infrastructure.Events
{
    public class OpenTaskEventArgs 
    {
        public Task Task { get; set; }
        public Guid TaskId;
        public TaskOptions TaskOptions { get; set; }
        public bool IsSplitMode { get; set; }
    }

    public class OpenTaskEvent : PubSubEvent<OpenTaskEventArgs>
    {
    }
}
