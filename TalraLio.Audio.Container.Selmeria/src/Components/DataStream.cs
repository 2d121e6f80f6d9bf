/*
 * Wraps one compound-file stream. When a transform is given, each block read or written passes
 * through it, along with the stream position of the block's first byte. Seek, Position, Length and
 * Clear go straight to the wrapped stream, so moving the position also moves where the transform
 * resumes.
 */
using System.IO;
using TalraLio.Audio.Container.Selmeria.Components.Interfaces;
using TalraLio.Audio.Container.Selmeria.External;
using TalraLio.Audio.Container.Selmeria.Wrappers;

namespace TalraLio.Audio.Container.Selmeria.Components
{
    /// <summary>
    /// One source of audio bytes ("Data" or "Wave"). With a transform, bytes are enciphered on
    /// write and deciphered on read according to their position in the stream.
    /// </summary>
    internal class DataStream : IDataStream
    {
        private readonly ICfStreamWrapper _stream;
        private readonly AesCtrCryptoTransform _transform;

        public DataStream(ICfStreamWrapper stream, AesCtrCryptoTransform transform)
        {
            _stream = stream;
            _transform = transform;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            // The position is taken before reading because the transform needs the offset of the
            // first byte read, not where the stream ends up.
            long position = _stream.Position;
            int total = 0;
            while (total < count)
            {
                int n = _stream.Read(buffer, offset + total, count - total);
                if (n <= 0) break;
                total += n;
            }
            _transform?.Transform(buffer, offset, total, position);
            return total;
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            if (_transform == null)
            {
                _stream.Write(buffer, offset, count);
                return;
            }
            // Transforms a copy so the caller's buffer stays as given.
            var copy = new byte[count];
            System.Array.Copy(buffer, offset, copy, 0, count);
            _transform.Transform(copy, 0, count, _stream.Position);
            _stream.Write(copy, 0, count);
        }

        public long Seek(long offset, SeekOrigin origin) => _stream.Seek(offset, origin);

        public long Position => _stream.Position;

        public long Length => _stream.Length;

        public void Clear() => _stream.Clear();
    }
}
