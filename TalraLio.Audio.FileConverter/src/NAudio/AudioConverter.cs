/*
 * Converts audio between formats with NAudio: WAV output goes through an ACM-based conversion
 * chain, and WMA and MP3 output go through a Media Foundation encoder. Each public method first
 * turns its file path or IWaveStreamReader source into a WaveStream. Paths become a Media
 * Foundation or WAV reader, and readers become a PCM stream from the factory. The method then
 * passes that stream, with a writer, to the private Convert or to the encoder. Around this work
 * the TalraLio Opus ACM driver is loaded whenever a format tag of 57357 is involved, and it is
 * unloaded in a finally block afterwards. The loaded driver is held in one mutable field that
 * every method of the instance shares.
 */
using TalraLio.Audio.Conversion.Common;
using TalraLio.Audio.Conversion.Common.Helpers;
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Audio.FileConverter.NAudio.Wrappers;
using TalraLio.Audio.FileConverter.Structures;
using NAudio.MediaFoundation;
using NAudio.Wave;
using System;
using System.IO;
using System.Linq;

namespace TalraLio.Audio.FileConverter.NAudio
{
    internal class AudioConverter : IAudioConverter
    {
        /// <summary>
        /// Name looked up among the installed ACM codecs, both to decide whether the local driver
        /// must be added and whether it can still be removed.
        /// </summary>
        public const string OpusCodecShortName = "TalraLio Opus Codec";
        /// <summary>
        /// Relative file name, passed unchanged to the existence check and to AddLocalDriver.
        /// </summary>
        public const string OpusAcmDriverFileName = "TalraLioOpus.acm";

        private readonly IConversionBuilder _conversionBuilder;
        private readonly IFileAccessor _fileAccessor;
        /// <summary>
        /// Not readonly: EnsureOpusDriverLoaded sets it only when this instance adds the driver
        /// itself, and UnloadOpusDriver sets it back to null; a non-null value means there is a
        /// driver this instance still has to remove.
        /// </summary>
        private IAcmDriverWrapper _opusAcmDriver;
        private readonly IAcmWrapper _acmWrapper;
        private readonly IWaveFileWriterFactory _waveWriterFactory;
        private readonly IWaveStreamFactory _waveStreamFactory;
        private readonly IMediaFoundationEncoderWrapper _mediaFoundationEncoder;

        /// <summary>
        /// Only this constructor calls MediaFoundationApi.Startup; the injecting constructor below
        /// leaves Media Foundation as it is.
        /// </summary>
        internal AudioConverter() : this(
            new ConversionBuilder(),
            new FileAccessor(),
            new AcmWrapper(),
            new WaveFileWriterFactory(),
            new WaveStreamFactory(),
            new MediaFoundationEncoderWrapper())
        {
            MediaFoundationApi.Startup();
        }

        internal AudioConverter(
            IConversionBuilder conversionBuilder,
            IFileAccessor fileAccessor,
            IAcmWrapper acmWrapper,
            IWaveFileWriterFactory waveWriterWriterFactory,
            IWaveStreamFactory waveStreamFactory,
            IMediaFoundationEncoderWrapper mediaFoundationEncoderWrapper
            )
        {
            _conversionBuilder = conversionBuilder;
            _fileAccessor = fileAccessor;
            _acmWrapper = acmWrapper;
            _waveWriterFactory = waveWriterWriterFactory;
            _waveStreamFactory = waveStreamFactory;
            _mediaFoundationEncoder = mediaFoundationEncoderWrapper;
        }

        /// <inheritdoc />
        public void ConvertToWav(string srcAudioFile, string destWavFile, WaveFormatEx targetWaveFormat)
        {
            // Loading happens outside the try here, so a missing driver throws without reaching
            // the unload step. No target format (a codec named "NO CODEC") keeps the decoded PCM.
            EnsureOpusDriverLoaded(targetWaveFormat?.wFormatTag ?? 0);

            try
            {
                // The file is decoded by a MediaFoundationReader created here, and its decoded
                // output becomes the input of the private Convert.
                using (var stream =
                    new MediaFoundationReader(srcAudioFile))
                {
                    var writer = _waveWriterFactory.Create(destWavFile);
                    Convert(stream, targetWaveFormat, writer);
                }
            }
            finally
            {
                UnloadOpusDriver();
            }
        }

        /// <inheritdoc />
        public void ConvertToWav(IWaveStreamReader srcStream, string destWavFile, WaveFormatEx targetWaveFormat)
        {
            try
            {
                // Both the source tag and the target tag are checked, because either one carrying
                // 57357 makes EnsureOpusDriverLoaded add the driver.
                EnsureOpusDriverLoaded(srcStream.WaveFormat.FormatTag, targetWaveFormat.wFormatTag);

                // The PCM stream is disposed when this block ends, which is before the finally
                // unloads the driver, so any ACM conversion stream is closed while its driver is
                // still loaded.
                using (var pcmStream = _waveStreamFactory.CreatePcmStream(srcStream))
                {
                    var writer = _waveWriterFactory.Create(destWavFile);
                    Convert(pcmStream, targetWaveFormat, writer);
                }
            }
            finally
            {
                UnloadOpusDriver();
            }
        }

        /// <inheritdoc />
        public void Convert(string srcAudioFile, IWaveStreamWriter outputStream, WaveFormatEx targetWaveFormat)
        {
            try
            {
                EnsureOpusDriverLoaded(targetWaveFormat.wFormatTag);

                using (var stream = _waveStreamFactory.CreateMediaFoundationReader(srcAudioFile))
                {
                    // The writer targets the caller's stream through AsStream instead of a file
                    // path.
                    var writer = _waveWriterFactory.Create(outputStream.AsStream);
                    Convert(stream, targetWaveFormat, writer);
                }
            }
            finally
            {
                UnloadOpusDriver();
            }
        }

        /// <inheritdoc />
        public void Convert(IWaveStreamReader srcStream, IWaveStreamWriter outputStream, WaveFormatEx targetWaveFormat)
        {
            try
            {
                EnsureOpusDriverLoaded(srcStream.WaveFormat.FormatTag, targetWaveFormat.wFormatTag);

                using (var pcmStream = _waveStreamFactory.CreatePcmStream(srcStream))
                {
                    var writer = _waveWriterFactory.Create(outputStream.AsStream);
                    Convert(pcmStream, targetWaveFormat, writer);
                }
            }
            finally
            {
                UnloadOpusDriver();
            }
        }

        /// <summary>
        /// With a target format, the WaveFormatEx is serialized to its raw bytes and parsed back as
        /// a WAVE fmt chunk, so NAudio gets a WaveFormat that includes the extra bytes counted by
        /// cbSize. The conversion builder then chains from the source to that format, and the
        /// writer drains the result.
        /// </summary>
        private void Convert(WaveStream srcStream, WaveFormatEx targetWaveFormat, IWaveWriter waveWriter)
        {
            // A null target means no conversion: the source stream is written in its own format.
            if (targetWaveFormat == null)
            {
                waveWriter.Write(srcStream);
                return;
            }

            var waveFormatBytes = targetWaveFormat.ToBytes();
            var bs = new MemoryStream(waveFormatBytes);
            var br = new BinaryReader(bs);

            // Passing the full byte length lets FromFormatChunk read the extra format bytes as
            // well as the 18-byte base.
            var naudioTargetWaveFormat = global::NAudio.Wave.WaveFormat.FromFormatChunk(br, waveFormatBytes.Length);

            // Only the built conversion stream is disposed here; the source stream is disposed by
            // the caller's using block.
            using (var outputWaveStream = _conversionBuilder.FromSource(srcStream)
                .WithConversionTo(naudioTargetWaveFormat).Create())
	        {
	            waveWriter.Write(outputWaveStream);
	        }
        }

        /// <inheritdoc />
        public void ConvertToWma(IWaveStreamReader inputStream, string wmaFilePath, int desiredBitRate = 192000)
        {
            try
            {
                // Only the input tag matters here, because the WMA encoder is given PCM and never
                // an ACM target format.
                EnsureOpusDriverLoaded(inputStream.WaveFormat.FormatTag);

                using (var pcmStream = _waveStreamFactory.CreatePcmStream(inputStream))
                {
                    _mediaFoundationEncoder.EncodeToWma(pcmStream, wmaFilePath, desiredBitRate);
                }
            }
            finally
            {
                UnloadOpusDriver();
            }
        }

        /// <inheritdoc />
        public void ConvertToWma(string wavFilePath, string wmaFilePath, int desiredBitRate = 192000)
        {
            // No Opus driver is handled on this path; the WAV file's data goes to the encoder
            // exactly as it is read.
            using (var source = new WaveFileReader(_fileAccessor.OpenRead(wavFilePath)))
            {
                _mediaFoundationEncoder.EncodeToWma(source, wmaFilePath, desiredBitRate);
            }
        }

        /// <inheritdoc />
        public void ConvertToMp3(IWaveStreamReader inputStream, string mp3FilePath, int desiredBitRate = 192000)
        {
            // The load happens before the try, so if the driver file is missing the method throws
            // without calling UnloadOpusDriver.
            EnsureOpusDriverLoaded(inputStream.WaveFormat.FormatTag);

            try
            {
                // The encoder is only ever fed 44100 Hz audio: any other rate is first resampled
                // to 44100 Hz with the same channel count. For example, a 16000 Hz mono stream
                // becomes 44100 Hz mono before encoding.
                using (var pcmInputStream = _waveStreamFactory.CreatePcmStream(inputStream))
                    if (pcmInputStream.WaveFormat.SampleRate == 44100)
                    {
                        _mediaFoundationEncoder.EncodeToMp3(pcmInputStream, mp3FilePath, desiredBitRate);
                    }
                    else
                    {
                        using (var resampler = _waveStreamFactory.CreateResampler(pcmInputStream,
                            new WaveFormat(44100, pcmInputStream.WaveFormat.Channels)))
                        {
                            _mediaFoundationEncoder.EncodeToMp3(resampler, mp3FilePath, desiredBitRate);
                        }
                    }
            }
            finally
            {
                UnloadOpusDriver();
            }
        }

        /// <inheritdoc />
        public void ConvertToMp3(string wavFilePath, string mp3FilePath, int desiredBitRate = 192000)
        {
            // Applies the same 44100 Hz rule as the stream overload, but the source here is a WAV
            // file opened through the file accessor, and no Opus driver is handled.
            using (var waveStream = _fileAccessor.OpenRead(wavFilePath))
            {
                using (var pcmInputStream = new WaveFileReader(waveStream))
                    if (pcmInputStream.WaveFormat.SampleRate == 44100)
                    {
                        _mediaFoundationEncoder.EncodeToMp3(pcmInputStream, mp3FilePath, desiredBitRate);
                    }
                    else
                    {
                        using (var resampler = _waveStreamFactory.CreateResampler(pcmInputStream,
                            new WaveFormat(44100, pcmInputStream.WaveFormat.Channels)))
                        {
                            _mediaFoundationEncoder.EncodeToMp3(resampler, mp3FilePath, desiredBitRate);
                        }
                    }
            }
        }

        /// <inheritdoc />
        public void Resample(string inputFile, string outputFile, WaveFormatEx targetWaveFormat)
        {
            // Only PCM WAV input is accepted. The target then goes through the same private
            // Convert as the WAV paths, so a null target writes the PCM unchanged.
            using (var srcStream = new WaveFileReader(_fileAccessor.OpenRead(inputFile)))
            {
                if (srcStream.WaveFormat.Encoding != WaveFormatEncoding.Pcm)
                {
                    throw new AudioConversionException(
                        $"Unsupported format ({srcStream.WaveFormat.Encoding}), only wave files encoded in pcm can be resampled.");
                }
                IWaveWriter writer = _waveWriterFactory.Create(outputFile);
                Convert(srcStream, targetWaveFormat, writer);
            }
        }

        /// <summary>
        /// Adds the driver only when all three conditions hold: some tag equals 57357, this
        /// instance has not already added it, and no codec named OpusCodecShortName is installed. A
        /// null target that was mapped to tag 0 does nothing. When the driver is needed but the
        /// file is absent, an AudioConversionException is thrown before any conversion stream is
        /// created.
        /// </summary>
        private void EnsureOpusDriverLoaded(params ushort[] requiredFormats)
        {
            if (requiredFormats.Any(x=>x== 57357) && _opusAcmDriver == null && !_acmWrapper.IsCodecInstalled(OpusCodecShortName))
            {
                if (_fileAccessor.Exists(OpusAcmDriverFileName))
                {
                    _opusAcmDriver = _acmWrapper.AddLocalDriver(OpusAcmDriverFileName);
                }
                else
                {
                    throw new AudioConversionException(
                        "The TalraLio Opus codec is not installed and the acm file could not be found in the current application directory.");
                }
            }
        }

        /// <summary>
        /// Removes the driver only if this instance added it and the codec is still reported as
        /// installed. The field is cleared in every case, so the next call checks for the driver
        /// again.
        /// </summary>
        private void UnloadOpusDriver()
        {
            if (_opusAcmDriver != null &&
                //it could be that TalraLio has unloaded the codec if this is in a dll
                _acmWrapper.IsCodecInstalled(OpusCodecShortName))
            {
                _acmWrapper.RemoveLocalDriver(_opusAcmDriver);
            }

            _opusAcmDriver = null;
        }
    }
}
