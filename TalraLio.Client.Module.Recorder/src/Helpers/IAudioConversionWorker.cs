/*
 * Contract for converting audio into the Selmeria container and extracting WAV audio back out of
 * it, with an optional password. It also reports a file's protection level and exposes security
 * information.
 */
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.FileConverter;
using TalraLio.Audio.Conversion.Common;
using TalraLio.Audio.FileConverter.Structures;
using TalraLio.Client.Module.Recorder.Constants;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public interface IAudioConversionWorker
    {
        /// <summary>
        /// The password defaults to null and deleteAfterConversion defaults to false.
        /// </summary>
        IAudioConversionResult ConvertToSelmeria(
            string srcFilePath, 
            string targetFormatName, 
            string password = null, 
            bool deleteAfterConversion = false);

        /// <summary>
        /// The overloads add, in turn, a password and then a target format, given either as a name
        /// or as a StandardWaveFormats value.
        /// </summary>
        void ExtractWavFromSelmeriaFile(string srcFilePath, string destFilePath);

        void ExtractWavFromSelmeriaFile(string srcFilePath, string destFilePath, string password);

        void ExtractWavFromSelmeriaFile(string srcFilePath, string destFilePath, string targetFormat, string password);

        void ExtractWavFromSelmeriaFile(
            string srcFilePath,
            string destFilePath,
            StandardWaveFormats targetFormat,
            string password);

        /// <summary>
        /// The result is a flags value, so a file can be both Protected and Encrypted.
        /// </summary>
        AudioProtectionLevels GetProtectionLevel(string selmeriaFilePath);

        SecurityInfo SecurityInfo { get; }
    }
}
