/*
 * Prism event carrying only a task id in a settable property. Both types are excluded from code
 * coverage.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class SplitVoiceTaskDeletedEvent : PubSubEvent<SplitVoiceTaskDeletedEventArgs>
    {
    }

    [ExcludeFromCodeCoverage]
    public class SplitVoiceTaskDeletedEventArgs
    {
        public Guid TaskId { get; set; }
    }
}
