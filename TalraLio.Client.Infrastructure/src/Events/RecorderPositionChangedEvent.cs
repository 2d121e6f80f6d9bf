/*
 * Prism event carrying previous and current audio positions plus a state and a record mode, all as
 * plain settable ints. The parameterless constructor leaves each one at zero until it is set.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class RecorderPositionChangedEventArgs
    {
        public RecorderPositionChangedEventArgs()
        {
        }

        public int PreviousAudioPosition { get; set; }
        public int AudioPosition { get; set; }
        public int State { get; set; }
        public int RecordMode { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class RecorderPositionChangedEvent : PubSubEvent<RecorderPositionChangedEventArgs>
    {
    }
}
