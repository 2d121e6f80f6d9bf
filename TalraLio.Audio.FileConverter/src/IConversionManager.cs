/*
 * The contract for turning a source audio file into a Selmeria container in a target WaveFormatEx,
 * returning an IAudioConversionResult, and for extracting a WAV file from such a container. The
 * overloads add a password and, for extraction, a target format; DSSVendor names the vendor values
 * a DSS/DS2 file can carry.
 */
using TalraLio.Audio.Conversion.Common;
using TalraLio.Audio.Container.Selmeria.Models;
using WaveFormatEx = TalraLio.Audio.FileConverter.Structures.WaveFormatEx;

namespace TalraLio.Audio.FileConverter
{
    public interface IConversionManager
    {
        /// <summary>
        /// deleteAfterConversion is optional on both conversion overloads and defaults to false.
        /// </summary>
        IAudioConversionResult ConvertFileToSelmeria(string srcAudioFilePath, WaveFormatEx targetWaveFormatEx, SecurityInfo securityInfo, bool deleteAfterConversion = false);

        IAudioConversionResult ConvertFileToSelmeria(string srcAudioFilePath, WaveFormatEx targetWaveFormatEx, SecurityInfo securityInfo, string password, bool deleteAfterConversion = false);

        void ExtractWavFromSelmeriaFile(string selmeriaFileName, string destWavFile, SecurityInfo securityInfo);

        void ExtractWavFromSelmeriaFile(string selmeriaFileName, string destWavFile, SecurityInfo securityInfo, string password);

        void ExtractWavFromSelmeriaFile(string selmeriaFileName, string destWavFile, SecurityInfo securityInfo, WaveFormatEx targetWaveFormatEx);

        void ExtractWavFromSelmeriaFile(string selmeriaFileName, string destWavFile, SecurityInfo securityInfo, WaveFormatEx targetWaveFormatEx, string password);
    }

    /// <summary>
    /// The DSS vendor byte (offset 8 of a DSS/DS2 file).
    /// </summary>
    public enum DSSVendor
    {
        /// <summary>
        /// Unsupported is the first value, so it is 0 and the enum's default.
        /// </summary>
        Unsupported,
        Philips,
        Olympus,
        Grundig
    }
}
