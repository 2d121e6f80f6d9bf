/*
 * Kinds of audio setting a slider can control; Undefined is the zero default.
 */
namespace TalraLio.Client.Module.Recorder.Model
{
    public enum AudioSettingsType
    {
        Undefined,
        RecordingVolume,
        PlaybackVolume,
        PlaybackSpeed,
        WindingSpeed,
        Tone
    }
}
