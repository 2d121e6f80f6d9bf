/*
 * Compresses, resamples and checks WAV files using the NAudio AudioConverter. CompressWavFile
 * converts a WAV file into a target format, and if that fails it writes a 16000 Hz PCM resample to
 * the same output path instead. ResampleWavFile validates a PCM file and changes only its sample
 * rate. ConversionRequired compares two formats, and ValidateWavFile checks that the file exists,
 * has a .wav extension and carries the RIFF "WAVE" form type.
 */
using TalraLio.Audio.Conversion.Common;
using TalraLio.Audio.Conversion.Common.Helpers;
using TalraLio.Audio.FileConverter.NAudio;
using TalraLio.Audio.FileConverter.Structures;
using System;
using System.IO;

namespace TalraLio.Audio.FileConverter.Wav
{
    /// <inheritdoc />
    internal class WavConverter : IWavConverter
    {
        private readonly IFileUtilities _fileUtilities;
        private readonly IAudioCommon _audioCommon;
        private readonly NAudio.IAudioConverter _audioConverter;
        private readonly IFileAccessor _fileAccessor;
        private readonly IAudioEventLogger _eventLogger;

        internal WavConverter(IAudioEventLogger eventLogger)
            : this(new FileUtilities(), AudioCommon.Instance, new AudioConverter(), new FileAccessor(), eventLogger)
        {
        }

        internal WavConverter(
            IFileUtilities fileUtilities, 
            IAudioCommon audioCommon, 
            NAudio.IAudioConverter audioConverter,
            IFileAccessor fileAccessor, 
            IAudioEventLogger eventLogger)
        {
            _fileUtilities = fileUtilities;
            _audioCommon = audioCommon;
            _audioConverter = audioConverter;
            _fileAccessor = fileAccessor;
            _eventLogger = eventLogger;
        }

        /// <inheritdoc />
        public string CompressWavFile(
            string srcWavFilePath,
            WaveFormatEx targetWaveFormat)
        {
            var destPath = _fileUtilities.ChangeFileName(srcWavFilePath);

            // A target with tag 57357 and cbSize 10 is replaced by an OpusWaveFormat that carries
            // the source's sample rate as dwOriginalSampleRate; every other target is used as
            // given.
            if (targetWaveFormat.wFormatTag == 57357 &&
                targetWaveFormat.cbSize == 10)
            {
                var srcFormatConverted = _audioCommon.GetWavFormat<WaveFormatEx>(srcWavFilePath);
                var usingOpus = new OpusWaveFormat(targetWaveFormat)
                {
                    dwOriginalSampleRate = srcFormatConverted.nSamplesPerSec
                };

                targetWaveFormat = usingOpus;
            }

            try
            {
                _audioConverter.ConvertToWav(srcWavFilePath, destPath, targetWaveFormat);
            }
            catch (Exception ex)
            {
                // Any conversion failure is logged, the partial output is deleted, and a 16000 Hz
                // resample is written to the same destPath. destPath is returned either way; only
                // a failure of the resample itself reaches the caller, as an
                // AudioConversionException.
                _eventLogger.LogWarning($"Failed to compress {srcWavFilePath} attempting to re sample, error: {ex}");
                _fileUtilities.SafeDelete(destPath);
                ResampleWavFile(srcWavFilePath, destPath, 16000);
            }

            return destPath;
        }

        /// <inheritdoc />
        public void ResampleWavFile(string inputFile, string outputFile, int sampleRate)
        {
            // Validation runs first, so a missing file, a non-.wav file or a file without the WAVE
            // marker fails before its format is read.
            ValidateWavFile(inputFile);

            var wavFormat = _audioCommon.GetWavFormat<WaveFormatEx>(inputFile);

            // Resampling only changes the sample rate (and the byte rate that follows from it) and
            // keeps the rest of the PCM layout, so non-PCM input is rejected here.
            if (!IsPCMFormat(inputFile))
            {
                throw new AudioConversionException("The input file '" + inputFile + "' must be in PCM format");
            }
            try
            {
                wavFormat.nSamplesPerSec = Convert.ToUInt32(sampleRate);
                // The byte rate follows from the new rate. For example, 16-bit stereo with
                // nBlockAlign 4 resampled to 16000 Hz gives 64000. Channels, bit depth and block
                // align stay unchanged.
                wavFormat.nAvgBytesPerSec = wavFormat.nSamplesPerSec * wavFormat.nBlockAlign;

                _audioConverter.Resample(inputFile, outputFile, wavFormat);
            }
            catch (Exception ex)
            {
                // Any failure inside the try, including one from Resample, is rethrown as an
                // AudioConversionException; the PCM check above throws before this point.
                throw new AudioConversionException(
                    $"Failed to up sample file '{inputFile}' using sample rate {sampleRate}," +
                    $" error: {ex}");
            }
        }

        /// <inheritdoc />
        public bool ConversionRequired(WaveFormatEx inputWavFileFormat, WaveFormatEx targetWaveFormat)
        {
            // Returns true when any of the format tag, sample rate, bits per sample or channel
            // count differ. For example, two formats that match in every field except mono versus
            // stereo give true.
            return !(inputWavFileFormat.wFormatTag == targetWaveFormat.wFormatTag &&
                     inputWavFileFormat.nSamplesPerSec == targetWaveFormat.nSamplesPerSec &&
                     inputWavFileFormat.wBitsPerSample == targetWaveFormat.wBitsPerSample) ||
                    !(inputWavFileFormat.nChannels == targetWaveFormat.nChannels);
        }

        /// <inheritdoc />
        public void ValidateWavFile(string inputFile)
        {
            if (_fileAccessor.Exists(inputFile))
            {
                var wavFileInfo = new FileInfo(inputFile);
                // The extension is compared in lower case, so ".WAV" also passes.
                if (wavFileInfo.Extension.ToLower() == ".wav")
                {
                    CheckWavFormat(inputFile);
                }
                else
                {
                    throw new AudioConversionException("Input file for compression has invalid extension");
                }
            }
            else
            {
                throw new AudioConversionException("Input file for compression not found");
            }
        }

        /// <summary>
        /// Reads the first 20 bytes and compares bytes 8 to 11 with the marker. A file shorter than
        /// 12 bytes leaves zeros in that range and therefore fails.
        /// </summary>
        internal void CheckWavFormat(string wavFile)
        {
            var isCorrectFormat = true;

            var expectedHeaderBytes = new byte[4]
            {
                //WAVE in ASCII
                87, 65, 86, 69
            };

            var fourCharacters = new byte[20];
            int contentPosition;

            using (var fileReader = _fileAccessor.OpenRead(wavFile))
            {
                fileReader.Read(fourCharacters, 0, fourCharacters.Length);
            }

            contentPosition = 8;

            for (int i = contentPosition; i < (expectedHeaderBytes.Length + contentPosition); ++i)
            {
                if (fourCharacters[i] != expectedHeaderBytes[i - contentPosition])
                {
                    isCorrectFormat = false;
                    break;
                }
            }

            if (!isCorrectFormat)
            {
                throw new AudioConversionException($"Wav file for conversion is not a wav file, {wavFile}");
            }
        }

        private bool IsPCMFormat(string wavFile)
        {
            var format = _audioCommon.GetWavFormat<WaveFormatEx>(wavFile);
            // 0x01 is the standard WAVE_FORMAT_PCM tag.
            return format.wFormatTag == 0x01;
        }

    }
}
