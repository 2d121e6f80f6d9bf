/*
 * Prism event reporting a split result with a success flag, a task id and a sequence of created
 * split tasks. All are settable, and CreatedSplitTasks stays null unless assigned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API.Model;
using Microsoft.Practices.Prism.PubSubEvents;
namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class SplitVoiceTaskCompletedEvent : PubSubEvent<SplitVoiceTaskCompletedEventArgs>
    {
    }

    [ExcludeFromCodeCoverage]
    public class SplitVoiceTaskCompletedEventArgs
    {
        public bool Success { get; set; }
        public Guid TaskId { get; set; }
        public IEnumerable<Task> CreatedSplitTasks { get; set; }
    }
}
