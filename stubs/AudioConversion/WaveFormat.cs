// Stand-in for the audio conversion engine's wave format types (TalraLio.Audio.Conversion.Interfaces /
// .Factory): a WAVEFORMATEX read from its binary form (as stored under the registry's WaveFormats key).
using System;
using System.IO;
using TalraLio.Audio.Conversion.Interfaces;

namespace TalraLio.Audio.Conversion.Interfaces
{
    public interface ITalraLioWaveFormat
    {
        short wFormatTag { get; }
        short nChannels { get; }
        int nSamplesPerSec { get; }
        int nAvgBytesPerSec { get; }
        short nBlockAlign { get; }
        short wBitsPerSample { get; }
        short cbSize { get; }

        /// <summary>Reads a little-endian WAVEFORMATEX (16 bytes at least, cbSize and extra bytes optional).</summary>
        void Read(byte[] waveFormatEx);
    }

    public interface ITalraLioWaveFormatFactory
    {
        ITalraLioWaveFormat GetTalraLioWaveFormat();
    }
}

namespace TalraLio.Audio.Conversion.Factory
{
    public class TalraLioWaveFormatFactory : ITalraLioWaveFormatFactory
    {
        public ITalraLioWaveFormat GetTalraLioWaveFormat()
        {
            return new TalraLioWaveFormat();
        }
    }

    public class TalraLioWaveFormat : ITalraLioWaveFormat
    {
        public short wFormatTag { get; private set; }
        public short nChannels { get; private set; }
        public int nSamplesPerSec { get; private set; }
        public int nAvgBytesPerSec { get; private set; }
        public short nBlockAlign { get; private set; }
        public short wBitsPerSample { get; private set; }
        public short cbSize { get; private set; }
        public byte[] ExtraBytes { get; private set; } = new byte[0];

        public void Read(byte[] waveFormatEx)
        {
            if (waveFormatEx == null || waveFormatEx.Length < 16)
            {
                throw new ArgumentException("A WAVEFORMATEX holds at least 16 bytes.", nameof(waveFormatEx));
            }

            using (var reader = new BinaryReader(new MemoryStream(waveFormatEx)))
            {
                wFormatTag = reader.ReadInt16();
                nChannels = reader.ReadInt16();
                nSamplesPerSec = reader.ReadInt32();
                nAvgBytesPerSec = reader.ReadInt32();
                nBlockAlign = reader.ReadInt16();
                wBitsPerSample = reader.ReadInt16();
                cbSize = waveFormatEx.Length >= 18 ? reader.ReadInt16() : (short)0;
                int extra = Math.Max(0, Math.Min(cbSize, waveFormatEx.Length - 18));
                ExtraBytes = reader.ReadBytes(extra);
            }
        }
    }
}
