/*
 * Declares a reader that seeks and reads audio, exposes the data offset and header bytes, and
 * copies its contents out.
 */
using System;
using System.IO;

namespace TalraLio.Audio.Container.Selmeria.Interfaces
{
    public interface IWaveStreamReader : IWaveStreamBase, IDisposable
    {
        long Seek(long offset, SeekOrigin origin);
        int Read(byte[] buffer, int offset, int count);
        long DataOffset { get; }

        byte[] ReadWaveHeader();

        void CopyTo(Stream destination);
    }
}
