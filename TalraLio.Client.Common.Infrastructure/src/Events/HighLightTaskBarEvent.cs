/*
 * Prism pub-sub event paired with an empty payload class, so publishing it signals occurrence
 * only.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class HighLightTaskBarEvent : PubSubEvent<HighLightTaskBarEventArgs>
    {
    }

    [ExcludeFromCodeCoverage]
    public class HighLightTaskBarEventArgs
    {
    }
}
