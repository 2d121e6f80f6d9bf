/*
 * Prism pub-sub event whose payload carries a settable array of client application ids.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class ModulesLoadedEventArgs
    {
        public int[] ClientApplicationIds { get; set; }
    }

    public class ModulesLoadedEvent : PubSubEvent<ModulesLoadedEventArgs>
    {
    }
}
