using System;
using System.IO;
using System.Text;

namespace TalraLio.Audio.Conversion.Common.Helpers
{
    public static class WaveHeaderExtensions
    {
        /// <summary>
        /// Writes the length of the whole wave file (header and data, as the caller counts it) into
        /// the wave header at the start of the stream: the "data" chunk size and the RIFF size.
        /// </summary>
        public static void UpdateWaveHeader(this Stream stream, long length)
        {
            var header = new byte[12];
            stream.Seek(0, SeekOrigin.Begin);
            if (stream.Read(header, 0, 12) != 12 || Encoding.ASCII.GetString(header, 0, 4) != "RIFF")
            {
                throw new AudioConversionException("The stream does not start with a wave header");
            }
            var chunk = new byte[8];
            while (stream.Read(chunk, 0, 8) == 8)
            {
                int size = BitConverter.ToInt32(chunk, 4);
                if (Encoding.ASCII.GetString(chunk, 0, 4) == "data")
                {
                    long dataStart = stream.Position;
                    stream.Seek(dataStart - 4, SeekOrigin.Begin);
                    stream.Write(BitConverter.GetBytes((int)(length - dataStart)), 0, 4);
                    stream.Seek(4, SeekOrigin.Begin);
                    stream.Write(BitConverter.GetBytes((int)(length - 8)), 0, 4);
                    stream.Seek(0, SeekOrigin.End);
                    return;
                }
                stream.Seek(size + (size & 1), SeekOrigin.Current);
            }
            throw new AudioConversionException("The wave header has no data chunk");
        }
    }
}
