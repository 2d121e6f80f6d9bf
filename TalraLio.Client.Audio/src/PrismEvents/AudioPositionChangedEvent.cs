/*
 * Prism pub-sub event whose arguments carry an audio position as a plain settable int.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Audio.PrismEvents
{
    public class AudioPositionChangedEvent : PubSubEvent<AudioPositionChangedEventArgs>
    {

    }

    public class AudioPositionChangedEventArgs
    {
        public int Position { get; set; }
    }
}
