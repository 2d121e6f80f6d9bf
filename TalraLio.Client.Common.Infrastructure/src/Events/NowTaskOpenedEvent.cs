/*
 * Prism pub-sub event whose payload carries a single settable Opened flag.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class NowTaskOpenedEvent : PubSubEvent<NowTaskOpenedEventArgs>
    {
    }

    public class NowTaskOpenedEventArgs
    {
        public bool Opened { get; set; }
    }
}
