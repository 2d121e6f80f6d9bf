/*
 * The NAudio conversion contract. Most operations come as a pair, taking either a file path or an
 * open container reader (IWaveStreamReader), and write to a WAV file, a container writer, a WMA
 * file or an MP3 file; Resample works between two files.
 */
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Audio.FileConverter.Structures;

namespace TalraLio.Audio.FileConverter.NAudio
{
    /// <summary>
    /// Format conversions through NAudio (ACM codecs, Media Foundation readers and encoders).
    /// </summary>
    public interface IAudioConverter
    {
        void ConvertToWav(string srcAudioFile, string destWavFile, WaveFormatEx targetWaveFormat);
        void ConvertToWav(IWaveStreamReader srcStream, string destWavFile, WaveFormatEx targetWaveFormat);
        void Convert(string srcAudioFile, IWaveStreamWriter outputStream, WaveFormatEx targetWaveFormat);
        void Convert(IWaveStreamReader srcStream, IWaveStreamWriter outputStream, WaveFormatEx targetWaveFormat);
        /// <summary>
        /// desiredBitRate is passed in bits per second; omitted, it is 192000, the same default on
        /// all four WMA and MP3 overloads.
        /// </summary>
        void ConvertToWma(IWaveStreamReader inputStream, string wmaFilePath, int desiredBitRate = 192000);
        void ConvertToWma(string wavFilePath, string wmaFilePath, int desiredBitRate = 192000);
        void ConvertToMp3(IWaveStreamReader inputStream, string mp3FilePath, int desiredBitRate = 192000);
        void ConvertToMp3(string wavFilePath, string mp3FilePath, int desiredBitRate = 192000);
        void Resample(string inputFile, string outputFile, WaveFormatEx targetWaveFormat);
    }
}
