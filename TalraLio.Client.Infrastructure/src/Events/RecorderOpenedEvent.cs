/*
 * Prism event carrying one Opened flag, assigned only by the constructor through a private setter.
 * Both types are excluded from coverage.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class RecorderOpenedEventArgs
    {
        public bool Opened { get; private set; }

        public RecorderOpenedEventArgs(bool opened)
        {
            Opened = opened;
        }
    }

    [ExcludeFromCodeCoverage]
    public class RecorderOpenedEvent : PubSubEvent<RecorderOpenedEventArgs>
    {
    }
}
