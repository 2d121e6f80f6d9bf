using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Audio.Events
{
    /// <summary>
    /// PubSub event which is raised when there is an error with the audio.
    /// </summary>
    public class AudioErrorEvent : PubSubEvent<AudioError>
    {
    }
}
