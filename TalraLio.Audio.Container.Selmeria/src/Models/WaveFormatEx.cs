/*
 * Converts between the WAVEFORMATEX fields and the little-endian bytes of a "fmt " chunk body.
 * ToBytes emits 18 fixed bytes plus exactly Size extra bytes. FromBytes accepts both the 16-byte
 * PCM layout and the extended one.
 */
using System;
using System.IO;

namespace TalraLio.Audio.Container.Selmeria.Models
{
    /// <summary>
    /// The WAVEFORMATEX of a wave header's "fmt " chunk: 18 bytes, then Size (cbSize) extra bytes.
    /// </summary>
    public class WaveFormatEx
    {
        public ushort FormatTag { get; set; }
        public ushort Channels { get; set; }
        public uint SamplesPerSec { get; set; }
        public uint AvgBytesPerSec { get; set; }
        public ushort BlockAlign { get; set; }
        public ushort BitsPerSample { get; set; }
        public ushort Size { get; set; }
        /// <summary>
        /// ExtraData is kept apart from Size. ToBytes cuts or zero-pads ExtraData to Size, and
        /// FromBytes may leave it shorter than Size.
        /// </summary>
        public byte[] ExtraData { get; set; } = new byte[0];

        /// <summary>
        /// The "fmt " chunk body.
        /// </summary>
        public byte[] ToBytes()
        {
            using (var ms = new MemoryStream())
            using (var writer = new BinaryWriter(ms))
            {
                writer.Write(FormatTag);
                writer.Write(Channels);
                writer.Write(SamplesPerSec);
                writer.Write(AvgBytesPerSec);
                writer.Write(BlockAlign);
                writer.Write(BitsPerSample);
                writer.Write(Size);
                // Example: Size 2 with empty ExtraData writes two zero bytes, while Size 2 with
                // five bytes of ExtraData writes only the first two.
                var extra = new byte[Size];
                Array.Copy(ExtraData ?? new byte[0], extra, Math.Min(extra.Length, (ExtraData ?? new byte[0]).Length));
                writer.Write(extra);
                writer.Flush();
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Reads a "fmt " chunk body; a 16-byte PCMWAVEFORMAT body has no cbSize and gives Size 0.
        /// </summary>
        public static WaveFormatEx FromBytes(byte[] buffer, int offset, int length)
        {
            // Sixteen bytes cover every field up to BitsPerSample.
            if (length < 16)
            {
                throw new ArgumentException("A wave format needs at least 16 bytes");
            }
            var format = new WaveFormatEx
            {
                FormatTag = BitConverter.ToUInt16(buffer, offset),
                Channels = BitConverter.ToUInt16(buffer, offset + 2),
                SamplesPerSec = BitConverter.ToUInt32(buffer, offset + 4),
                AvgBytesPerSec = BitConverter.ToUInt32(buffer, offset + 8),
                BlockAlign = BitConverter.ToUInt16(buffer, offset + 12),
                BitsPerSample = BitConverter.ToUInt16(buffer, offset + 14)
            };
            // A 16- or 17-byte body keeps Size 0 and the empty ExtraData default.
            if (length >= 18)
            {
                format.Size = BitConverter.ToUInt16(buffer, offset + 16);
                // A body that is cut short keeps only what is there. Example: Size 10 in a 22-byte
                // body gives 4 extra bytes, while Size stays 10.
                int extra = Math.Min(format.Size, length - 18);
                format.ExtraData = new byte[extra];
                Array.Copy(buffer, offset + 18, format.ExtraData, 0, extra);
            }
            return format;
        }
    }
}
