/*
 * A mutable copy of WAVEFORMATEX. Read fills the fields from a BinaryReader in chunk order,
 * ToBytes writes them back in the same order followed by exactly cbSize extra bytes, and the copy
 * constructor clones another instance. Derived formats change only the extra bytes, through the
 * ExtraBytes hook; OpusWaveFormat uses it to place dwOriginalSampleRate at their start.
 */
using System;
using System.IO;

namespace TalraLio.Audio.FileConverter.Structures
{
    /// <summary>
    /// WAVEFORMATEX as the wave file's "fmt " chunk holds it, with cbSize extra bytes.
    /// </summary>
    public class WaveFormatEx
    {
        public ushort wFormatTag;
        public ushort nChannels;
        public uint nSamplesPerSec;
        public uint nAvgBytesPerSec;
        public ushort nBlockAlign;
        public ushort wBitsPerSample;
        public ushort cbSize;
        /// <summary>
        /// Starts empty, so a new format with cbSize 0 serializes to 18 bytes.
        /// </summary>
        public byte[] extraData = new byte[0];

        public WaveFormatEx()
        {
        }

        public WaveFormatEx(WaveFormatEx other)
        {
            wFormatTag = other.wFormatTag;
            nChannels = other.nChannels;
            nSamplesPerSec = other.nSamplesPerSec;
            nAvgBytesPerSec = other.nAvgBytesPerSec;
            nBlockAlign = other.nBlockAlign;
            wBitsPerSample = other.wBitsPerSample;
            cbSize = other.cbSize;
            // The extra bytes are cloned, so changing one instance's array leaves the other alone;
            // a null array becomes empty.
            extraData = (byte[])(other.extraData ?? new byte[0]).Clone();
        }

        /// <summary>
        /// Reads a format of chunkSize bytes (18 when the size is not known: no extra bytes are
        /// read then). A 16-byte PCMWAVEFORMAT has no cbSize.
        /// </summary>
        public void Read(BinaryReader reader, int chunkSize = 18)
        {
            wFormatTag = reader.ReadUInt16();
            nChannels = reader.ReadUInt16();
            nSamplesPerSec = reader.ReadUInt32();
            nAvgBytesPerSec = reader.ReadUInt32();
            nBlockAlign = reader.ReadUInt16();
            wBitsPerSample = reader.ReadUInt16();
            // Reset before the size check, so a 16-byte chunk keeps no cbSize or extra bytes from
            // an earlier read.
            cbSize = 0;
            extraData = new byte[0];
            if (chunkSize >= 18)
            {
                cbSize = reader.ReadUInt16();
                // Example: chunkSize 22 with cbSize 4 reads 4 extra bytes; chunkSize 20 with
                // cbSize 4 reads only the 2 present; chunkSize 26 with cbSize 2 reads 2 and skips
                // the other 6, so the reader ends at the chunk's end.
                int extra = Math.Min(cbSize, chunkSize - 18);
                extraData = reader.ReadBytes(extra);
                if (chunkSize > 18 + extra)
                {
                    reader.ReadBytes(chunkSize - 18 - extra);
                }
            }
        }

        public virtual byte[] ToBytes()
        {
            using (var ms = new MemoryStream())
            using (var writer = new BinaryWriter(ms))
            {
                writer.Write(wFormatTag);
                writer.Write(nChannels);
                writer.Write(nSamplesPerSec);
                writer.Write(nAvgBytesPerSec);
                writer.Write(nBlockAlign);
                writer.Write(wBitsPerSample);
                writer.Write(cbSize);
                // Exactly cbSize extra bytes are written: with cbSize 10 and 4 bytes of extra
                // data, 6 zero bytes follow; longer data is cut to cbSize.
                var extra = new byte[cbSize];
                Array.Copy(ExtraBytes(), extra, Math.Min(extra.Length, ExtraBytes().Length));
                writer.Write(extra);
                writer.Flush();
                return ms.ToArray();
            }
        }

        protected virtual byte[] ExtraBytes() => extraData ?? new byte[0];
    }

    /// <summary>
    /// The Opus layout (tag 57357, 10 extra bytes); the first four extra bytes carry the sample
    /// rate of the original recording.
    /// </summary>
    public class OpusWaveFormat : WaveFormatEx
    {
        public OpusWaveFormat(WaveFormatEx other) : base(other)
        {
        }

        /// <summary>
        /// Not set by the copy constructor, so it is 0 until assigned.
        /// </summary>
        public uint dwOriginalSampleRate;

        protected override byte[] ExtraBytes()
        {
            // The array is at least 4 bytes, room for the rate, but ToBytes still writes only
            // cbSize of them.
            var extra = new byte[Math.Max(cbSize, (ushort)4)];
            Array.Copy(extraData ?? new byte[0], extra, Math.Min(extra.Length, (extraData ?? new byte[0]).Length));
            // Written in BitConverter's machine byte order, over the first four bytes copied from
            // extraData.
            Array.Copy(BitConverter.GetBytes(dwOriginalSampleRate), extra, 4);
            return extra;
        }
    }
}
