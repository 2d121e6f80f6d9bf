/*
 * Builds each NAudio WaveStream the converters need behind IWaveStreamFactory, one constructor
 * call per method, so each kind of stream can be replaced. ContainerDataWaveStream exposes a
 * container reader as a WaveStream. It takes the container's format bytes and parses them into an
 * NAudio WaveFormat, shifts Length and Position by the offset where the audio data begins, and
 * passes reads straight to the container.
 */
using System.IO;
using NAudio.Wave;
using TalraLio.Audio.Container.Selmeria.Interfaces;

namespace TalraLio.Audio.FileConverter.NAudio
{
    internal interface IWaveStreamFactory
    {
        /// <summary>The container's audio data (from its current position) as a wave stream in its own format.</summary>
        WaveStream CreateWaveStream(IWaveStreamReader source);
        WaveStream CreateWaveFormatConversionStream(WaveFormat targetFormat, WaveStream source);
        WaveStream CreatePcmStream(IWaveStreamReader source);
        WaveStream CreateMediaFoundationReader(string filePath);
        WaveStream CreateResampler(WaveStream source, WaveFormat outputFormat);
    }

    internal class WaveStreamFactory : IWaveStreamFactory
    {
        public WaveStream CreateWaveStream(IWaveStreamReader source) => new ContainerDataWaveStream(source);

        public WaveStream CreateWaveFormatConversionStream(WaveFormat targetFormat, WaveStream source) => new WaveFormatConversionStream(targetFormat, source);

        public WaveStream CreatePcmStream(IWaveStreamReader source) => new PcmWaveStreamReader(source);

        public WaveStream CreateMediaFoundationReader(string filePath) => new MediaFoundationReader(filePath);

        public WaveStream CreateResampler(WaveStream source, WaveFormat outputFormat) => new ResamplerWaveStream(source, outputFormat);

        /// <summary>
        /// The audio data of a container: positions count from the first data byte.
        /// </summary>
        private class ContainerDataWaveStream : WaveStream
        {
            private readonly IWaveStreamReader _source;
            /// <summary>
            /// Read once at construction; a later change of the container's DataOffset is not seen
            /// here.
            /// </summary>
            private readonly long _dataOffset;
            private readonly WaveFormat _format;

            public ContainerDataWaveStream(IWaveStreamReader source)
            {
                _source = source;
                _dataOffset = source.DataOffset;
                // The format goes through its byte form so that WaveFormat.FromFormatChunk can
                // parse it, extra bytes included.
                var formatBytes = source.WaveFormat.ToBytes();
                using (var reader = new BinaryReader(new MemoryStream(formatBytes)))
                {
                    _format = WaveFormat.FromFormatChunk(reader, formatBytes.Length);
                }
            }

            public override WaveFormat WaveFormat => _format;

            /// <summary>
            /// Example: a container of 1044 bytes with data starting at 44 reports 1000.
            /// </summary>
            public override long Length => _source.Length - _dataOffset;

            public override long Position
            {
                get => _source.Position - _dataOffset;
                // Setting 100 seeks the container to byte 144; reading Position then gives 144 −
                // 44 = 100.
                set => _source.Seek(_dataOffset + value, SeekOrigin.Begin);
            }

            /// <summary>
            /// No offset is applied here: reads continue from wherever the container stands, so the
            /// first read after construction starts where the caller left the container.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count) => _source.Read(buffer, offset, count);
        }
    }
}
