/*
 * Turns a WAV file into a .selmeria container file. The input is validated first and, if a target
 * format is given and differs from the input, converted into a temporary WAV. The WAV bytes are
 * then copied through a writer from IWaveStreamProvider that is opened with the given
 * SecurityInfo. The caller gets the container path and the writer's total time. The temporary WAV
 * is deleted in a finally block; the input file is never deleted.
 */
using TalraLio.Audio.Conversion.Common;
using TalraLio.Audio.Conversion.Common.Helpers;
using TalraLio.Audio.Container.Selmeria;
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.FileConverter.Structures;
using System;
using System.IO;
using WaveFormatEx = TalraLio.Audio.FileConverter.Structures.WaveFormatEx;

namespace TalraLio.Audio.FileConverter.Wav
{
    internal class WavToSelmeriaConverter : IWavToSelmeriaConverter
    {
        private readonly IWavConverter _wavConverter;
        private readonly IAudioCommon _audioCommon;
        private readonly IFileUtilities _fileAccessor;
        private readonly IWaveStreamProvider _waveStreamProvider;

        public WavToSelmeriaConverter(IAudioEventLogger eventLogger) :
            this(new WavConverter(eventLogger), AudioCommon.Instance, new FileUtilities(), new WaveStreamProvider()) { }

        internal WavToSelmeriaConverter(
            IWavConverter wavConverter,
            IAudioCommon audioCommon,
            IFileUtilities fileAccessor,
            IWaveStreamProvider waveStreamProvider)
        {
            _wavConverter = wavConverter;
            _audioCommon = audioCommon;
            _fileAccessor = fileAccessor;
            _waveStreamProvider = waveStreamProvider;
        }

        /// <inheritdoc />
        public (string selmeriaFile, TimeSpan FileDuration) ConvertWavToSelmeria(
            string wavFile,
            SecurityInfo securityInfo)
        {
            // A null target format means the WAV is packed as it is.
            return ConvertWavToSelmeria(wavFile, securityInfo, null);
        }

        /// <inheritdoc />
        public (string selmeriaFile, TimeSpan FileDuration) ConvertWavToSelmeria(
            string wavFile,
            SecurityInfo securityInfo,
            WaveFormatEx targetWaveFormat)
        {
            _wavConverter.ValidateWavFile(wavFile);

            string selmeriaFile;
            TimeSpan duration;

            if (targetWaveFormat != null)
            {
                var bhWavFormat = _audioCommon.GetWavFormat<WaveFormatEx>(wavFile);

                // This changes the caller's targetWaveFormat object in place.
                UpdateTalraLioWaveFormat(targetWaveFormat, bhWavFormat);

                if (_wavConverter.ConversionRequired(bhWavFormat, targetWaveFormat))
                {
                    // Stays empty until CompressWavFile returns, so if compression throws, the
                    // finally has nothing to delete. The container is written next to the
                    // compressed file, because its path is derived from wavFileToUse.
                    string wavFileToUse = string.Empty;

                    try
                    {
                        wavFileToUse = _wavConverter.CompressWavFile(wavFile, targetWaveFormat);
                        CreateSelmeriaFile(wavFileToUse, out selmeriaFile, out duration, securityInfo);
                    }
                    finally
                    {
                        if (!string.IsNullOrEmpty(wavFileToUse))
                        {
                            _fileAccessor.SafeDelete(wavFileToUse);
                        }
                    }
                }
                else
                {
                    //No reason to convert as target file format and input file formats are same
                    CreateSelmeriaFile(wavFile, out selmeriaFile, out duration, securityInfo);
                }
            }
            else
            {
                //No reason to convert as no conversion format is specified
                CreateSelmeriaFile(wavFile, out selmeriaFile, out duration, securityInfo);
            }

            return (selmeriaFile, duration);
        }


        /// <summary>
        /// When both the target and the source have tag 57357 and cbSize 10, the source rate is
        /// copied into the target, so a sample-rate difference alone does not make
        /// ConversionRequired return true.
        /// </summary>
        private static void UpdateTalraLioWaveFormat(WaveFormatEx targetWaveFormat, WaveFormatEx bhWavFormat)
        {
            if (targetWaveFormat.wFormatTag == 57357 &&
                targetWaveFormat.cbSize == 10)
            {
                if (bhWavFormat.wFormatTag == 57357 &&
                    bhWavFormat.cbSize == 10)
                {
                    targetWaveFormat.nSamplesPerSec = bhWavFormat.nSamplesPerSec;
                }
            }
        }

        /// <summary>
        /// The output path is the input path with a .selmeria extension. Any existing file there is
        /// deleted and then created anew, and the whole WAV, header included, is copied into the
        /// writer.
        /// </summary>
        private void CreateSelmeriaFile(string wavFile, out string selmeriaFile, out TimeSpan refLength, SecurityInfo securityInfo)
        {
            try
            {
                selmeriaFile = Path.ChangeExtension(wavFile, ".selmeria");
                // The out parameters must be assigned before the work starts; MinValue never
                // reaches the caller, because any failure below throws.
                refLength = TimeSpan.MinValue;

                _fileAccessor.SafeDelete(selmeriaFile);

                using (var wavStream = _fileAccessor.OpenRead(wavFile))
                using (var outputFileStream = _fileAccessor.Open(selmeriaFile, FileMode.Create, FileAccess.ReadWrite))
                using (var bhStreamWriter = _waveStreamProvider.OpenWrite(outputFileStream, securityInfo))
                {
                    wavStream.CopyTo(bhStreamWriter.AsStream);

                    // TotalTime is read while the writer is still open, before Close.
                    refLength = bhStreamWriter.TotalTime;

                    bhStreamWriter.Close();
                    wavStream.Close();
                }
            }
            catch(System.Threading.ThreadAbortException)
            {
                // This is expected if CancelAll has been called
                throw;
            }
            catch (Exception ex)
            {
                // Other failures are wrapped with the file name and the message, and the original
                // exception is kept as the inner exception; ThreadAbortException is rethrown
                // unchanged above.
                throw new AudioConversionException("ConvertWavFile failed for file: " + wavFile + " with " + ex.Message, ex);
            }
        }

    }
}
