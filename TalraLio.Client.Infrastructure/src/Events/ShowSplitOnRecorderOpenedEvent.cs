/*
 * Prism pub-sub event with an empty payload, used purely as a signal.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class ShowSplitOnRecorderOpenedEvent : PubSubEvent<ShowSplitOnRecorderOpenedEventArgs>
    {
    }
}
