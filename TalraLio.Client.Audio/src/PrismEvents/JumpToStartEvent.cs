using Microsoft.Practices.Prism.PubSubEvents;
using System;

namespace TalraLio.Client.Audio.PrismEvents
{
    /// <summary>
    /// Generic event handler for Jump To Start
    /// </summary>
    public class JumpToStartEvent : PubSubEvent<JumpToStartEventArgs>
    {
    }

    /// <summary>
    /// Base EventArgs for JumpToStart
    /// </summary>
    public class JumpToStartEventArgs
    {
    }
}
