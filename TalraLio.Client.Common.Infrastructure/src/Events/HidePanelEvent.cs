/*
 * Prism pub-sub event that carries a HidePanelEventArgs payload to subscribers.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class HidePanelEvent : PubSubEvent<HidePanelEventArgs>
    {
    }
}
