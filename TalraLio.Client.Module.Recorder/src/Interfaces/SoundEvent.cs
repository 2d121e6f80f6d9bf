/*
 * Events that trigger a sound: start or end of audio, recording complete, and error.
 */
namespace TalraLio.Client.Module.Recorder.Interfaces
{
    public enum SoundEvent
    {
        ReachedStartOfAudio,
        ReachedEndOfAudio,
        RecordingComplete,
        ErrorAppeared,
    }
}
