/*
 * Writes a WaveStream out as a wave file, either into a new file or into a caller's stream. The
 * factory only captures how to open the destination. Write opens it, copies the source in blocks
 * through NAudio's WaveFileWriter and then disposes the writer, which finishes the wave header.
 */
using System.IO;
using NAudio.Utils;
using NAudio.Wave;

namespace TalraLio.Audio.FileConverter.NAudio
{
    internal interface IWaveWriter
    {
        /// <summary>Writes the whole stream as a wave file and closes the destination.</summary>
        void Write(WaveStream source);
    }

    internal interface IWaveFileWriterFactory
    {
        IWaveWriter Create(string filePath);
        IWaveWriter Create(Stream destination);
    }

    internal class WaveFileWriterFactory : IWaveFileWriterFactory
    {
        /// <summary>
        /// FileMode.Create replaces an existing file; nothing is created until Write runs.
        /// </summary>
        public IWaveWriter Create(string filePath) => new WaveWriter(() => new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite));

        /// <summary>
        /// IgnoreDisposeStream keeps the caller's stream open when the WaveFileWriter is disposed.
        /// </summary>
        public IWaveWriter Create(Stream destination) => new WaveWriter(() => new IgnoreDisposeStream(destination));

        private class WaveWriter : IWaveWriter
        {
            private readonly System.Func<Stream> _open;

            public WaveWriter(System.Func<Stream> open)
            {
                _open = open;
            }

            public void Write(WaveStream source)
            {
                using (var writer = new WaveFileWriter(_open(), source.WaveFormat))
                {
                    // Each block holds one second of audio: 16 kHz 16-bit mono gives 32000 bytes,
                    // and a format reporting 0 uses 16384.
                    var buffer = new byte[source.WaveFormat.AverageBytesPerSecond > 0 ? source.WaveFormat.AverageBytesPerSecond : 16384];
                    int read;
                    while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        writer.Write(buffer, 0, read);
                    }
                }
            }
        }
    }
}
