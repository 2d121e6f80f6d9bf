using System.IO;

namespace TalraLio.Audio.Container.Selmeria.Wrappers
{
    /// <summary>
    /// A stream of the compound file; it is a System.IO.Stream, so the managers can hand it to
    /// stream code. The compound file gives it its content in memory and writes it back on save
    /// (OpenMcdf 3 loses directory entries when several of its streams stay open while others
    /// are created).
    /// </summary>
    internal class CfStreamWrapper : Stream, ICfStreamWrapper
    {
        private readonly Stream _stream;

        public CfStreamWrapper(string name, Stream stream)
        {
            Name = name;
            _stream = stream;
        }

        public string Name { get; }

        /// <summary>
        /// Set by each change, cleared when the compound file has saved the content.
        /// </summary>
        internal bool Dirty { get; set; }

        internal Stream Inner => _stream;

        public override bool CanRead => _stream.CanRead;
        public override bool CanSeek => _stream.CanSeek;
        public override bool CanWrite => _stream.CanWrite;
        public override long Length => _stream.Length;

        public override long Position
        {
            get => _stream.Position;
            set => _stream.Position = value;
        }

        public override void Flush() => _stream.Flush();

        public override int Read(byte[] buffer, int offset, int count) => _stream.Read(buffer, offset, count);

        public override long Seek(long offset, SeekOrigin origin) => _stream.Seek(offset, origin);

        public override void SetLength(long value)
        {
            _stream.SetLength(value);
            Dirty = true;
            if (_stream.Position > value)
            {
                _stream.Position = value;
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _stream.Write(buffer, offset, count);
            Dirty = true;
        }

        public void Clear()
        {
            _stream.SetLength(0);
            _stream.Position = 0;
            Dirty = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _stream.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
