/*
 * Prism pub-sub event with an empty payload class, so publishing it signals occurrence only.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class AttachingEventArgs
    {
    }

    [ExcludeFromCodeCoverage]
    public class AttachingEvent : PubSubEvent<AttachingEventArgs>
    {
    }
}
