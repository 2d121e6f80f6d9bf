/*
 * Turns a source file into a WAV path beside it, asking the injected Apple converter first and
 * using NAudio's AIFF reader only for files it refuses; either path returns the output path or
 * throws AudioConversionException.
 */
using System.IO;
using NAudio.Wave;
using TalraLio.Audio.Conversion.Common;

namespace TalraLio.Audio.FileConverter.Apple
{
    /// <summary>
    /// Converts an AIFF/AIFC/CAF file to the WAV file beside it (same name, .wav). Files the
    /// Apple converter cannot read are read by NAudio's AIFF reader; what neither reads is refused.
    /// </summary>
    internal class LegacyAudioConverter : IAudioConverter
    {
        private readonly IAppleConverter _appleConverter;

        public LegacyAudioConverter(IAppleConverter appleConverter)
        {
            _appleConverter = appleConverter;
        }

        public string ConvertFile(string inputFile)
        {
            // Neither conversion path reads the password, so an empty one is passed.
            return ConvertFile(inputFile, string.Empty);
        }

        public string ConvertFile(string inputFile, string password)
        {
            // For example, rec\a.aif gives rec\a.wav in the same folder.
            string outputFile = Path.ChangeExtension(inputFile, ".wav");
            if (!_appleConverter.CanConvertFile(inputFile))
            {
                try
                {
                    using (var reader = new AiffFileReader(inputFile))
                    {
                        new NAudio.WaveFileWriterFactory().Create(outputFile).Write(reader);
                    }
                }
                catch (System.FormatException)
                {
                    // Only a FormatException from the NAudio path becomes this error; other
                    // exceptions from reading or writing reach the caller unchanged.
                    throw new AudioConversionException("No audio converter could be found for the source file: '" + inputFile + "'");
                }
                return outputFile;
            }
            // A false result becomes an exception, so a failed conversion never returns a path.
            if (!_appleConverter.ConvertFile(inputFile, outputFile))
            {
                throw new AudioConversionException("The source file could not be converted: '" + inputFile + "'");
            }
            return outputFile;
        }

        public void Dispose()
        {
        }
    }
}
