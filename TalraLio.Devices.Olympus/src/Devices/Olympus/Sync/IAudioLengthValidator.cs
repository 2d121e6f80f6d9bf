/*
 * Checks a wave file against an expected length and reads a file's duration as int.
 */
namespace TalraLio.Devices.Olympus.Sync
{
    public interface IAudioLengthValidator
    {
        void ValidateWavFile(string audioFile, long expectedLength);
        int GetWaveFileDuration(string fileName);
    }
}
