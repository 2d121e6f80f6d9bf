/*
 * Prism pub-sub event with an empty payload, signalling occurrence only.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class ClosedWindowEventArgs
    {
    }

    public class ClosedWindowEvent : PubSubEvent<ClosedWindowEventArgs>
    {
    }
}
