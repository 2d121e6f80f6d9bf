using TalraLio.Audio.Conversion.Apple.AIFF;

namespace TalraLio.Audio.FileConverter.Apple
{
    public interface IAppleConverter
    {
        bool CanConvertFile(string fileName);

        bool ConvertFile(string srcFile, string destWavFile);
    }

    /// <summary>
    /// Apple audio (AIFF/AIFC, LPCM or IMA4) to PCM WAV through TalraLio.Audio.Conversion.Apple.
    /// </summary>
    internal class AppleConverter : IAppleConverter
    {
        public bool CanConvertFile(string fileName) => new AIFFConverter().CanConvertFile(fileName);

        public bool ConvertFile(string srcFile, string destWavFile) => new AIFFConverter().ConvertFile(srcFile, destWavFile);
    }
}
