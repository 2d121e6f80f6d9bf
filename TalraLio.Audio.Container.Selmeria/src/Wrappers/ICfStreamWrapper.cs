/*
 * Declares a stream stored inside a compound file, with reading, writing, seeking, resizing,
 * capability flags and a Clear operation.
 */
using System.IO;

namespace TalraLio.Audio.Container.Selmeria.Wrappers
{
    /// <summary>
    /// A Compound File stream.
    /// </summary>
    internal interface ICfStreamWrapper
    {
        int Read(byte[] buffer, int offset, int count);

        long Seek(long offset, SeekOrigin origin);

        void SetLength(long value);

        void Write(byte[] buffer, int offset, int count);

        bool CanRead { get; }
        bool CanSeek { get; }
        bool CanWrite { get; }
        long Length { get; }
        long Position { get; set; }

        void Clear();
    }
}
