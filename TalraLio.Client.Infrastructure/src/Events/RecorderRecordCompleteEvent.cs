/*
 * Prism event describing a finished recording by its mode, starting position and length. All three
 * are settable ints that default to zero.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class RecorderRecordCompleteEvent : PubSubEvent<RecorderRecordCompleteEventArgs>
    {
    }

    [ExcludeFromCodeCoverage]
    public class RecorderRecordCompleteEventArgs
    {
        public int RecordingMode { get; set; }
        public int StartingPosition { get; set; }
        public int RecordingLength { get; set; }
    }
}
