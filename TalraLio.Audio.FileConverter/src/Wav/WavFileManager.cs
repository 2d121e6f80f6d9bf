/*
 * Gives callers three audio operations, each passed to one injected helper: Selmeria extraction to
 * the conversion manager, resampling to the WAV converter and WMA encoding to the audio converter.
 * Each call catches any exception and rethrows an AudioConversionException whose message starts
 * with the operation name. The class keeps no state beyond its three read-only fields.
 */
using TalraLio.Audio.Conversion.Common;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.FileConverter.NAudio;
using TalraLio.Audio.FileConverter.Structures;
using WaveFormatEx = TalraLio.Audio.FileConverter.Structures.WaveFormatEx;

namespace TalraLio.Audio.FileConverter.Wav
{
    /// <inheritdoc />
    public class WavFileManager : IWavFileManager
    {
        private readonly IConversionManager _conversionManager;
        private readonly IWavConverter _wavConverter;
        /// <summary>
        /// The public constructor creates this with AudioConverter's parameterless constructor,
        /// which starts Media Foundation before any WMA encode.
        /// </summary>
        private readonly NAudio.IAudioConverter _audioConverter;

        /// <inheritdoc />
        public WavFileManager(IAudioEventLogger logger) :
            this(new ConversionManager(logger), new WavConverter(logger), new AudioConverter()) { }

        /// <summary>
        /// Dependencies are injectable; the public constructor shares one logger across the
        /// conversion manager and converter.
        /// </summary>
        internal WavFileManager(
            IConversionManager conversionManager,
            IWavConverter wavConverter,
            NAudio.IAudioConverter audioConverter)
        {
            _conversionManager = conversionManager;
            _wavConverter = wavConverter;
            _audioConverter = audioConverter;
        }

        /// <inheritdoc />
        public void ExtractWavFromSelmeriaFile(string selmeriaFilePath, string wavFilePath, WaveFormatEx targetWavFormat,
            SecurityInfo securityInfo)
        {
            try
            {
                // The callee takes the security info before the target format, the reverse of this
                // method's parameter order.
                _conversionManager.ExtractWavFromSelmeriaFile(selmeriaFilePath, wavFilePath, securityInfo, targetWavFormat);
            }
            catch (System.Exception ex)
            {
                // Only the inner message is kept, so the original stack trace and inner exception
                // are not attached.
                throw new AudioConversionException("ExtractWavFromSelmeriaFile " + ex.Message);
            }
        }

        /// <inheritdoc />
        public void ReSampleFile(string pcmWavFilePath, string resampledFilePath, int sampleRate)
        {
            try
            {
                // Before resampling, the converter checks that the file exists, has a .wav
                // extension and a WAVE header, and is integer PCM; a negative rate also ends up
                // here as an exception.
                _wavConverter.ResampleWavFile(pcmWavFilePath, resampledFilePath, sampleRate);
            }
            catch (System.Exception ex)
            {
                // The operation name is prefixed so callers can tell which step failed.
                throw new AudioConversionException("ReSampleFile " + ex.Message);
            }
        }

        /// <inheritdoc />
        public void ConvertWavToWma(string wavFilePath, string wmaFilePath)
        {
            try
            {
                // No bit rate is passed, so the default of 192000 applies; this path reads the WAV
                // as given and does not load the Opus driver.
                _audioConverter.ConvertToWma(wavFilePath, wmaFilePath);
            }
            catch (System.Exception ex)
            {
                throw new AudioConversionException("ConvertWavToWma : " + ex.Message);
            }
        }
    }
}
