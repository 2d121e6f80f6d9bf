/*
 * Factory method for obtaining an IConversionManager instance.
 */
using TalraLio.Audio.FileConverter;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public interface IConversionManagerProvider
    {
        IConversionManager CreateConversionManger();
    }
}
