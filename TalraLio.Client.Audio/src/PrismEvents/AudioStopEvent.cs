using Microsoft.Practices.Prism.PubSubEvents;
using System;

namespace TalraLio.Client.Audio.PrismEvents
{
    /// <summary>
    /// Generic event handler for stopping playback
    /// </summary>
    public class AudioStopEvent : PubSubEvent<AudioStopEventEventArgs>
    {
    }

    /// <summary>
    /// Base EventArgs for stopping playback
    /// </summary>
    public class AudioStopEventEventArgs
    {
    }
}
