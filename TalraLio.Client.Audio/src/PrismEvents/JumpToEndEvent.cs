using Microsoft.Practices.Prism.PubSubEvents;
using System;

namespace TalraLio.Client.Audio.PrismEvents
{
    /// <summary>
    /// Generic event handler for Jump To End
    /// </summary>
    public class JumpToEndEvent : PubSubEvent<JumpToEndEventArgs>
    {
    }

    /// <summary>
    /// Base EventArgs for JumpToEnd
    /// </summary>
    public class JumpToEndEventArgs
    {
    }
}
