using System;
using System.IO;
using System.Text;

namespace TalraLio.Recorder.Tests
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
                w.Write(36 + samples.Length * 2);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(sampleRate);
                w.Write(sampleRate * 2);
                w.Write((short)2);
                w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(samples.Length * 2);
                foreach (var s in samples) w.Write(s);
                w.Flush();
                return ms.ToArray();
            }
        }
    }
}
