/*
 * Two adapters that forward every call to a wrapped stream. WaveStreamAdapter presents a
 * WaveStream as a System.IO.Stream. NativeStreamAdapter presents any Stream as a COM IStream,
 * writing byte counts and positions through the caller's native pointers when those are non-null.
 * Neither adapter keeps a position or buffer of its own, so each move is made on the wrapped
 * stream. Because a WaveStreamAdapter is itself a Stream, the two can be stacked to give native
 * code an IStream over a wave stream.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace TalraLio.Audio.Container.Selmeria
{
    /// <summary>
    /// A System.IO.Stream view of a wave stream, for code that copies to or reads from streams.
    /// </summary>
    internal class WaveStreamAdapter : Stream
    {
        /// <summary>
        /// Every member forwards to this stream, so reading or writing here moves the wave stream's
        /// own position.
        /// </summary>
        private readonly WaveStream _waveStream;

        public WaveStreamAdapter(WaveStream waveStream)
        {
            _waveStream = waveStream;
        }

        public override bool CanRead => true;
        public override bool CanSeek => true;
        public override bool CanWrite => true;
        public override long Length => _waveStream.Length;

        public override long Position
        {
            get => _waveStream.Position;
            // Setting Position is a seek from the start, so Position = 10 is the same as Seek(10,
            // SeekOrigin.Begin).
            set => _waveStream.Seek(value, SeekOrigin.Begin);
        }

        /// <summary>
        /// Flush is empty because each Write is forwarded at once and nothing is held here.
        /// </summary>
        public override void Flush()
        {
        }

        public override int Read(byte[] buffer, int offset, int count) => _waveStream.Read(buffer, offset, count);

        public override long Seek(long offset, SeekOrigin origin) => _waveStream.Seek(offset, origin);

        public override void SetLength(long value)
        {
            // SetLength always throws, so stream code that tries to truncate or pre-size fails
            // here.
            throw new NotSupportedException("The length of a wave stream follows its transactions");
        }

        public override void Write(byte[] buffer, int offset, int count) => _waveStream.Write(buffer, offset, count);
    }

    /// <summary>
    /// A COM IStream view of a stream, for native callers.
    /// </summary>
    internal class NativeStreamAdapter : IStream
    {
        private readonly Stream _stream;

        public NativeStreamAdapter(Stream stream)
        {
            _stream = stream;
        }

        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            // Data always lands at index 0 of pv, with at most cb bytes. The count actually read
            // can be smaller near the end of the stream, and that count is what goes to pcbRead.
            int read = _stream.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero) Marshal.WriteInt32(pcbRead, read);
        }

        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            _stream.Write(pv, 0, cb);
            // Stream.Write writes every byte or throws, so cb is reported as the written count.
            if (pcbWritten != IntPtr.Zero) Marshal.WriteInt32(pcbWritten, cb);
        }

        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            // The cast maps by value: COM's seek origins 0, 1 and 2 line up with SeekOrigin.Begin,
            // Current and End.
            long position = _stream.Seek(dlibMove, (SeekOrigin)dwOrigin);
            if (plibNewPosition != IntPtr.Zero) Marshal.WriteInt64(plibNewPosition, position);
        }

        /// <summary>
        /// Over a WaveStreamAdapter this reaches its SetLength, which throws NotSupportedException.
        /// </summary>
        public void SetSize(long libNewSize) => _stream.SetLength(libNewSize);

        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            // The copy goes in chunks of up to 4096 bytes. For example, cb = 10000 gives reads of
            // 4096, 4096 and then 1808, unless the source ends first.
            var buffer = new byte[4096];
            long done = 0;
            while (done < cb)
            {
                int read = _stream.Read(buffer, 0, (int)Math.Min(buffer.Length, cb - done));
                // A read of zero means the source has ended, so the loop stops early and done
                // holds only the bytes moved.
                if (read <= 0) break;
                pstm.Write(buffer, read, IntPtr.Zero);
                done += read;
            }
            if (pcbRead != IntPtr.Zero) Marshal.WriteInt64(pcbRead, done);
            // Both out counts get done; the target's own written count is not asked for, because
            // IntPtr.Zero is passed to its Write.
            if (pcbWritten != IntPtr.Zero) Marshal.WriteInt64(pcbWritten, done);
        }

        /// <summary>
        /// grfCommitFlags is not looked at; a commit is only a flush of the wrapped stream.
        /// </summary>
        public void Commit(int grfCommitFlags) => _stream.Flush();

        /// <summary>
        /// Revert, LockRegion and UnlockRegion do nothing.
        /// </summary>
        public void Revert()
        {
        }

        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
        }

        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
        }

        public void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            // Only size and type are filled in; every other STATSTG field keeps its default
            // whatever grfStatFlag asks for.
            pstatstg = new STATSTG { cbSize = _stream.Length, type = 2 };
        }

        public void Clone(out IStream ppstm)
        {
            // The clone wraps the same Stream, so the clone and the original share one position,
            // and a seek on either moves both.
            ppstm = new NativeStreamAdapter(_stream);
        }
    }
}
