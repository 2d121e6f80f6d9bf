using System.IO;

namespace TalraLio.Audio.Container.Selmeria.Components.Interfaces
{
    /// <summary>
    /// Represents a data source backed by a stream.
    /// </summary>
    internal interface IDataStream
    {
        /// <summary>
        /// Signatures match Read, Write and Seek on System.IO.Stream, so a Stream-backed
        /// implementation can forward calls directly.
        /// </summary>
        int Read(byte[] buffer, int offset, int count);
        void Write(byte[] buffer, int offset, int count);
        long Seek(long offset, SeekOrigin origin);

        long Position { get; }
        long Length { get; }

        void Clear();
    }
}
