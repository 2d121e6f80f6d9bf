/*
 * Builds small in-memory 16-bit mono audio files for the tests. Samples produces a sine wave. Wav
 * writes a canonical RIFF file with a 44-byte header. Aifc and Aiff share Form, which writes
 * big-endian chunks and encodes the sample rate with Extended as an 80-bit extended value.
 */
using System;
using System.IO;
using System.Text;

namespace TalraLio.Audio.Tests
{
    /// <summary>
    /// Builds small audio files for the tests.
    /// </summary>
    internal static class TestAudio
    {
        public static short[] Samples(int count)
        {
            var samples = new short[count];
            for (int i = 0; i < count; i++)
            {
                // A sine wave with amplitude 12000, well inside the short range, that repeats
                // about every 31.4 samples (10π).
                samples[i] = (short)(Math.Sin(i / 5.0) * 12000);
            }
            return samples;
        }

        /// <summary>A 16-bit mono PCM WAV file.</summary>
        public static byte[] Wav(short[] samples, int sampleRate = 16000)
        {
            using (var ms = new MemoryStream())
            using (var w = new BinaryWriter(ms))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                // RIFF size is the file length minus the 8 bytes of tag and size field: 36 more
                // header bytes plus the data. For 100 samples: 36 + 200 = 236.
                w.Write(36 + samples.Length * 2);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                // The fmt chunk is 16 bytes long; it is followed by format 1 (PCM) and one
                // channel.
                w.Write(16);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(sampleRate);
                // Byte rate is the rate × 2 bytes per frame; block align 2 and 16 bits follow.
                w.Write(sampleRate * 2);
                w.Write((short)2);
                w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data"));
                // Data size is 2 bytes per sample. This field sits at offset 40 and the samples
                // begin at 44, offsets the odd-length test relies on.
                w.Write(samples.Length * 2);
                foreach (var s in samples) w.Write(s);
                w.Flush();
                return ms.ToArray();
            }
        }

        /// <summary>A 16-bit mono AIFC file ("NONE": big-endian signed samples; "sowt": little-endian).</summary>
        public static byte[] Aifc(short[] samples, int sampleRate, bool littleEndian = false) => Form(samples, sampleRate, true, littleEndian);

        /// <summary>A 16-bit mono plain AIFF file (big-endian signed samples).</summary>
        public static byte[] Aiff(short[] samples, int sampleRate) => Form(samples, sampleRate, false);

        private static byte[] Form(short[] samples, int sampleRate, bool aifc, bool littleEndian = false)
        {
            using (var ms = new MemoryStream())
            {
                // Writes exactly four ASCII bytes of the tag.
                void Tag(string t) => ms.Write(Encoding.ASCII.GetBytes(t), 0, 4);
                // Writes the low `bytes` bytes of v, most significant first; BE(0x1234, 2) writes
                // 12 34.
                void BE(uint v, int bytes) { for (int i = bytes - 1; i >= 0; i--) ms.WriteByte((byte)(v >> (8 * i))); }

                // FORM size is written as 0 and patched once the total length is known.
                Tag("FORM"); BE(0, 4); Tag(aifc ? "AIFC" : "AIFF");
                if (aifc) { Tag("FVER"); BE(4, 4); BE(2726318400, 4); }
                // COMM: channels, frames, bits, 80-bit rate, (AIFC) compression id, pascal name "" + pad
                Tag("COMM"); BE(aifc ? 2 + 4 + 2 + 10 + 4 + 2u : 2 + 4 + 2 + 10u, 4);
                BE(1, 2); BE((uint)samples.Length, 4); BE(16, 2);
                ms.Write(Extended(sampleRate), 0, 10);
                // After the compression type, a length byte of 0 and one pad byte form the empty
                // name.
                if (aifc) { Tag(littleEndian ? "sowt" : "NONE"); ms.WriteByte(0); ms.WriteByte(0); }
                // SSND size counts the offset and block-size fields (both written as 0) plus the
                // sample bytes: 8 + 2 × samples.
                Tag("SSND"); BE((uint)(8 + samples.Length * 2), 4); BE(0, 4); BE(0, 4);
                // For sowt the two bytes are swapped before the big-endian write, so the file
                // holds little-endian samples: 0x1234 lands as 34 12.
                foreach (var s in samples) BE(littleEndian ? (ushort)((ushort)s >> 8 | (ushort)s << 8) : (ushort)s, 2);
                var bytes = ms.ToArray();
                // FORM size excludes the 8 bytes of the FORM tag and size field. It is stored
                // big-endian in bytes 4 to 7.
                uint formSize = (uint)(bytes.Length - 8);
                bytes[4] = (byte)(formSize >> 24); bytes[5] = (byte)(formSize >> 16); bytes[6] = (byte)(formSize >> 8); bytes[7] = (byte)formSize;
                return bytes;
            }
        }

        /// <summary>A positive integer as a big-endian 80-bit extended value.</summary>
        private static byte[] Extended(int value)
        {
            // After shifting by 32, the mantissa holds value × 2^-31 when read as a fraction of
            // its top bit, so the exponent starts at bias 16383 plus 31. Each left shift below
            // doubles the mantissa and lowers the exponent by one. For 16000, 18 shifts give
            // exponent 16396 (bytes 40 0C) and mantissa bytes FA 00 …
            int exponent = 16383 + 31;
            ulong mantissa = (ulong)value << 32;
            // Needs a positive value; zero would never set the top bit.
            while ((mantissa & 0x8000000000000000UL) == 0) { mantissa <<= 1; exponent--; }
            var b = new byte[10];
            b[0] = (byte)(exponent >> 8); b[1] = (byte)exponent;
            for (int i = 0; i < 8; i++) b[2 + i] = (byte)(mantissa >> (56 - 8 * i));
            return b;
        }
    }
}
