using TalraLio.Audio.FileConverter.Apple;
using TalraLio.Audio.FileConverter.Philips;

namespace TalraLio.Audio.FileConverter
{
    internal interface IAudioConverterFactory
    {
        /// <summary>DSS/DS2 dictations (Philips DPM).</summary>
        IAudioConverter CreateDsConverter();

        /// <summary>AIFF and CAF files that the Apple converter does not take.</summary>
        IAudioConverter CreateLegacyConverter();

        IAppleConverter CreateAppleConverter();

        /// <summary>Compressed formats read through Media Foundation (AMR, AAC, WMA, MP3).</summary>
        NAudio.IAudioConverter CreateConverter();
    }

    internal class AudioConverterFactory : IAudioConverterFactory
    {
        public IAudioConverter CreateDsConverter() => new PhilipsAudioConverter();

        public IAudioConverter CreateLegacyConverter() => new LegacyAudioConverter(new AppleConverter());

        public IAppleConverter CreateAppleConverter() => new AppleConverter();

        public NAudio.IAudioConverter CreateConverter() => new NAudio.AudioConverter();
    }
}
