using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Audio.Events
{
    /// <summary>
    /// PubSub event which is raised when there is a need to stop the recording or playback.
    /// </summary>
    public class StopPlaybackEvent : PubSubEvent<StopPlaybackEventArgs>
    {

    }
}
