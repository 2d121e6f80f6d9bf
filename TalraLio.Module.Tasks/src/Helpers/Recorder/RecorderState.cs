/*
 * States a recorder helper can be in, read through IRecorderHelper.State.
 */
namespace TalraLio.Module.Tasks.Helpers.Recorder
{
    public enum RecorderState
    {
        Created,
        Initializing,
        Stopped,
        Playing,
        Paused,
        Disposed,
        Recording,
        FastForwarding,
        Rewinding,
        Failed,
    }
}
