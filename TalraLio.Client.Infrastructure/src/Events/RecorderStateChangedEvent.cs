/*
 * Prism event carrying the previous and current recorder states as plain ints. They are assigned
 * through public setters after the parameterless constructor runs.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class RecorderStateChangedEventArgs
    {
        public RecorderStateChangedEventArgs()
        {
        }

        public int PreviousRecorderState { get; set; }
        public int CurrentRecorderState { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class RecorderStateChangedEvent : PubSubEvent<RecorderStateChangedEventArgs>
    {
    }
}
