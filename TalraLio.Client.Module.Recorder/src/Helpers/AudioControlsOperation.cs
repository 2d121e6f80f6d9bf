/*
 * Operations the recorder's audio transport controls and record-mode button can request.
 */
namespace TalraLio.Client.Module.Recorder.Helpers
{
    public enum AudioControlsOperation
    {
        JumpToStart,
        Rewind,
        Stop,
        Record,
        Play,
        FastForward,
        JumpToEnd,
        RecordMode
    }
}
