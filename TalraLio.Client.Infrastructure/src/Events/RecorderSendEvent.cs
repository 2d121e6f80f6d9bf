/*
 * Prism event with an empty payload, so publishing it is the whole message. Both types are
 * excluded from coverage.
 */
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class RecorderSendEventArgs
    {
        public RecorderSendEventArgs()
        {
        }
    }

    [ExcludeFromCodeCoverage]
    public class RecorderSendEvent : PubSubEvent<RecorderSendEventArgs>
    {
    }
}
