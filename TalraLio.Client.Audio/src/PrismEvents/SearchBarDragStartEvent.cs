using Microsoft.Practices.Prism.PubSubEvents;
using System;

namespace TalraLio.Client.Audio.PrismEvents
{
    /// <summary>
    /// Generic event handler for drag start
    /// </summary>
    public class SearchBarDragStartEvent : PubSubEvent<SearchBarDragStartEventArgs>
    {
    }

    /// <summary>
    /// Base EventArgs for SearchBarDragStart
    /// </summary>
    public class SearchBarDragStartEventArgs
    {
    }
}
