/*
 * Prism pub-sub event whose payload holds a single settable DisableFeatureFlags value.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    public class DisableClientFeatureEventArgs
    {
        public DisableFeatureFlags Features { get; set; }
    }

    public class DisableClientFeatureEvent : PubSubEvent<DisableClientFeatureEventArgs>
    {
    }
}
