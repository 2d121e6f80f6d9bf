/*
 * Prism pub-sub event whose empty argument class carries no data.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class ShuttingDownEventArgs
    {
    }

    public class ShuttingDownEvent : PubSubEvent<ShuttingDownEventArgs>
    {
    }
}
