/*
 * Prism event reporting progress through action and progress text, a current value with its
 * maximum, a Finished flag and an optional OnFinished callback. Progress and ProgressMaximum are
 * plain settable ints with no range enforced here.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class ProgressEventArgs
    {
        public string ActionText { get; set; }
        public string ProgressText { get; set; }
        public int Progress { get; set; }
        public int ProgressMaximum { get; set; }
        public bool Finished { get; set; }
        public Action OnFinished { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class ProgressEvent : PubSubEvent<ProgressEventArgs>
    {
    }
}
