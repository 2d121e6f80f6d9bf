/*
 * Presents an IWaveStreamReader source as a complete PCM WAV byte stream: a generated header
 * followed by PCM audio. The constructor parses the source format, routes non-PCM audio through an
 * ACM conversion into a suggested PCM format, and builds a matching header in memory. Read serves
 * the header bytes first and the audio after them, tracking one combined Position across both.
 */
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Audio.Container.Selmeria.Managers;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.FileConverter.NAudio.Wrappers;
using NAudio.Wave;
using System.IO;

namespace TalraLio.Audio.FileConverter.NAudio
{
    internal class PcmWaveStreamReader : WaveStream
    {
        private readonly WaveStream _pcmWaveStream;
        private readonly MemoryStream _headerStream;

        internal PcmWaveStreamReader(IWaveStreamReader srcStream) : this(
            new AcmWrapper(),
            new WaveHeaderManager(),
            new WaveStreamFactory(),
            srcStream)
        {
        }

        internal PcmWaveStreamReader(
            IAcmWrapper acmWrapper,
            IWaveHeaderManager waveHeaderManager,
            IWaveStreamFactory waveStreamFactory,
            IWaveStreamReader srcStream)
        {
            // The source format is turned into an NAudio WaveFormat by parsing its raw bytes as a
            // fmt chunk, so codec-specific extra bytes reach ACM.
            var waveFormatBytes = srcStream.WaveFormat.ToBytes();
            var ms = new MemoryStream(waveFormatBytes);
            var br = new BinaryReader(ms);

            var sourceFormat = global::NAudio.Wave.WaveFormat.FromFormatChunk(br, waveFormatBytes.Length);
            // Moves the source to the start of its audio data before the wave stream is built over
            // it, so reading starts at the first audio byte.
            srcStream.Seek(srcStream.DataOffset, SeekOrigin.Begin);

            var reader = waveStreamFactory.CreateWaveStream(srcStream);
            
            if (sourceFormat.Encoding != WaveFormatEncoding.Pcm)
            {
                // ACM chooses the PCM format to decode into, and the conversion stream wraps the
                // raw reader.
                var suggestedPcmFormat = acmWrapper.SuggestPcmFormat(sourceFormat);
                _pcmWaveStream = waveStreamFactory.CreateWaveFormatConversionStream(suggestedPcmFormat, reader);
            }
            else
            {
                _pcmWaveStream = reader;
            }

            _headerStream = new MemoryStream();
            // The header describes the PCM layout, with a data size equal to the PCM stream's
            // length. It is rewound so that Read serves it from its first byte.
            waveHeaderManager.Initialize(_headerStream, ConvertToBhFormat(_pcmWaveStream.WaveFormat));
            waveHeaderManager.UpdateDataSize(_pcmWaveStream.Length);
            _headerStream.Position = 0;
        }

        /// <summary>
        /// FormatTag is always PCM whatever the input was; the remaining NAudio fields are cast to
        /// narrower unsigned types.
        /// </summary>
        private WaveFormatEx ConvertToBhFormat(global::NAudio.Wave.WaveFormat pcmFormat)
        {
            return new WaveFormatEx
            {
                FormatTag = (ushort)WaveFormatEncoding.Pcm,
                Channels = (ushort)pcmFormat.Channels,
                SamplesPerSec = (uint)pcmFormat.SampleRate,
                AvgBytesPerSec = (uint)pcmFormat.AverageBytesPerSecond,
                BlockAlign = (ushort)pcmFormat.BlockAlign,
                BitsPerSample = (ushort)pcmFormat.BitsPerSample,
                Size = (ushort)pcmFormat.ExtraSize
            };
        }

        /// <inheritdoc />
        public override int Read(byte[] buffer, int offset, int count)
        {
            // Position counts all bytes delivered, header and audio together. For example, with a
            // 44-byte header, a 100-byte read at Position 0 copies the 44 header bytes and then
            // asks for up to 56 PCM bytes at offset + 44. PCM bytes are taken from the inner
            // stream in order, and setting Position does not move that stream.
            int headerBytes = 0;
            int remainingCount = count;

            if (Position < _headerStream.Length)
            {
                _headerStream.Seek(Position, SeekOrigin.Begin);

                headerBytes = _headerStream.Read(buffer, offset, count);
                remainingCount -= headerBytes;
                Position += headerBytes;

                // If the header bytes alone filled the request, the PCM stream is not touched.
                if (remainingCount <= 0)
                {
                    return headerBytes;
                }
            }
            _headerStream.Seek(Position - _headerStream.Length, SeekOrigin.Begin);

            var pcmBytesRead = _pcmWaveStream.Read(buffer, offset + headerBytes, remainingCount);
            Position += pcmBytesRead;

            return pcmBytesRead + headerBytes;
        }

        /// <inheritdoc />
        public override global::NAudio.Wave.WaveFormat WaveFormat => _pcmWaveStream.WaveFormat;

        /// <inheritdoc />
        public override long Length => _pcmWaveStream.Length + _headerStream.Length;

        /// <inheritdoc />
        public override long Position { get; set; }
    }
}
