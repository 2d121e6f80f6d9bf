namespace TalraLio.Client.Audio.Interfaces
{
    /// <summary>
    /// Marks a recording opened read-only (ReadOnlyRecording): playback and navigation only,
    /// Record is refused. The recorder's audio controls test for it before recording.
    /// </summary>
    public interface IReadonlyRecording
    {
    }
}
