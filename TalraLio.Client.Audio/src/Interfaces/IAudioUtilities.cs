/*
 * Contract for mapping an error message string to an AudioError value.
 */
namespace TalraLio.Client.Audio.Interfaces
{
    internal interface IAudioUtilities
    {
        AudioError GetAudioError(string message);
    }
}
