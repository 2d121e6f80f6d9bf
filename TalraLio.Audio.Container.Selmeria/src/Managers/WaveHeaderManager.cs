/*
 * Keeps a wave header as a byte array and mirrors it into the stream it was given. The header
 * comes from one of three places: it is built from a WaveFormatEx, parsed from the stream on open,
 * or parsed from bytes a writer hands to TryParseHeader. Parse walks the chunks up to the data
 * chunk's 8-byte header and keeps exactly those bytes, so HeaderSize is also where the audio
 * begins. Each change made through TryParseHeader, UpdateChunkSize or UpdateDataSize rewrites the
 * whole header at the start of the stream and cuts the stream to that length.
 */
using System;
using System.IO;
using System.Text;
using TalraLio.Audio.Container.Selmeria.Helpers;
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Audio.Container.Selmeria.Models;

namespace TalraLio.Audio.Container.Selmeria.Managers
{
    /// <summary>
    /// Holds a RIFF/WAVE header (everything up to the first byte of the "data" chunk's body) and
    /// keeps the stream it lives in up to date when chunk sizes change.
    /// </summary>
    internal class WaveHeaderManager : IWaveHeaderManager
    {
        /// <summary>
        /// Opening an existing stream looks for the data chunk only within its first 64 KiB.
        /// </summary>
        private const int MaxHeaderSize = 64 * 1024;
        private Stream _stream;
        private byte[] _header;
        private WaveFormatEx _format;

        /// <summary>
        /// Zero while no header is held.
        /// </summary>
        public int HeaderSize => _header?.Length ?? 0;

        public bool HeaderExists => _header != null;

        public WaveFormatEx GetFormat() => _format;

        public long GetDataOffset() => HeaderSize;

        public void Initialize(Stream waveStream, WaveFormatEx waveFormat = null)
        {
            // All state is reset first, so a second call forgets any previous header.
            _stream = waveStream;
            _header = null;
            _format = null;
            if (waveFormat != null)
            {
                var fmt = waveFormat.ToBytes();
                using (var ms = new MemoryStream())
                using (var writer = new BinaryWriter(ms))
                {
                    writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                    // The RIFF size counts everything after its own 8 bytes. An 18-byte PCM fmt
                    // body gives 4 + 8 + 18 + 8 = 38, in a 46-byte header.
                    writer.Write(4 + 8 + fmt.Length + 8);
                    writer.Write(Encoding.ASCII.GetBytes("WAVE"));
                    writer.Write(Encoding.ASCII.GetBytes("fmt "));
                    writer.Write(fmt.Length);
                    writer.Write(fmt);
                    writer.Write(Encoding.ASCII.GetBytes("data"));
                    // The data chunk starts out empty, and UpdateDataSize fills in its size later.
                    writer.Write(0);
                    writer.Flush();
                    _header = ms.ToArray();
                }
                _format = waveFormat;
                Save();
            }
            else if (waveStream != null && waveStream.Length > 0)
            {
                // A stream shorter than 64 KiB is read whole. If fewer bytes arrive than were
                // asked for, no parse is tried and the header stays missing.
                var buffer = new byte[Math.Min(waveStream.Length, MaxHeaderSize)];
                waveStream.Seek(0, SeekOrigin.Begin);
                int read = waveStream.ReadFully(buffer, 0, buffer.Length);
                if (read == buffer.Length)
                {
                    // Parsing here does not save, so opening an existing stream leaves its bytes
                    // untouched.
                    Parse(buffer, out _);
                }
            }
        }

        /// <summary>
        /// Returns false while the buffer does not yet reach the data chunk's header, which lets a
        /// caller add more bytes and try again.
        /// </summary>
        public bool TryParseHeader(byte[] buffer, out int headerSize)
        {
            if (!Parse(buffer, out headerSize))
            {
                return false;
            }
            Save();
            return true;
        }

        private bool Parse(byte[] buffer, out int headerSize)
        {
            headerSize = 0;
            if (buffer == null || buffer.Length < 12 || Tag(buffer, 0) != "RIFF" || Tag(buffer, 8) != "WAVE")
            {
                return false;
            }
            WaveFormatEx format = null;
            int position = 12;
            while (position + 8 <= buffer.Length)
            {
                string id = Tag(buffer, position);
                // The data chunk's own size field is read but not used. The header ends at that
                // 8-byte chunk header, whatever audio follows.
                int size = BitConverter.ToInt32(buffer, position + 4);
                if (id == "data")
                {
                    // A data chunk that comes before any fmt chunk is rejected, because the format
                    // would be unknown.
                    if (format == null)
                    {
                        return false;
                    }
                    // Example: an fmt chunk at 12 with 18 bytes puts data at 12 + 8 + 18 = 38,
                    // which gives a header size of 46.
                    headerSize = position + 8;
                    _header = new byte[headerSize];
                    Array.Copy(buffer, _header, headerSize);
                    _format = format;
                    return true;
                }
                if (size < 0)
                {
                    return false;
                }
                if (id == "fmt ")
                {
                    // The whole fmt body must lie in the buffer. A body under 16 bytes makes
                    // FromBytes throw, and Parse lets that exception escape.
                    if (position + 8 + size > buffer.Length)
                    {
                        return false;
                    }
                    format = WaveFormatEx.FromBytes(buffer, position + 8, size);
                }
                // Chunks are word aligned: an odd size is followed by a pad byte.
                position += 8 + size + (size & 1);
            }
            // The buffer ended before a data chunk header was found.
            return false;
        }

        public int GetChunkSize(string chunkId)
        {
            int position = FindChunk(chunkId);
            // A missing chunk reads as size 0.
            return position < 0 ? 0 : BitConverter.ToInt32(_header, position + 4);
        }

        public void UpdateChunkSize(string chunkId, int size)
        {
            if (_header == null)
            {
                throw new InvalidOperationException("There is no wave header to update");
            }
            int position = FindChunk(chunkId);
            if (position < 0)
            {
                // A new chunk of the given size goes in just before the data chunk.
                int dataPosition = _header.Length - 8;
                // Example: a 46-byte header gaining a 5-byte chunk adds 8 + 5 + 1 pad = 14 bytes.
                // The new chunk header sits at 38, its zero-filled body at 46 to 50 and the pad at
                // 51. The moved data header lands at 52, and the RIFF size grows from 38 to 52.
                int added = 8 + size + (size & 1);
                var header = new byte[_header.Length + added];
                Array.Copy(_header, header, dataPosition);
                // Exactly four bytes of the id are copied, so chunkId needs at least four ASCII
                // characters.
                Array.Copy(Encoding.ASCII.GetBytes(chunkId), 0, header, dataPosition, 4);
                Array.Copy(_header, dataPosition, header, dataPosition + added, 8);
                _header = header;
                position = dataPosition;
                int riffSize = BitConverter.ToInt32(_header, 4);
                Array.Copy(BitConverter.GetBytes(riffSize + added), 0, _header, 4, 4);
            }
            // For an existing chunk only the size field changes; the chunk's body is not resized.
            Array.Copy(BitConverter.GetBytes(size), 0, _header, position + 4, 4);
            Save();
        }

        public void UpdateDataSize(long audioLength)
        {
            if (_header == null)
            {
                throw new InvalidOperationException("There is no wave header to update");
            }
            // Both size fields are 32-bit. Example: 32000 bytes of audio behind a 46-byte header
            // give a data size of 32000 and a RIFF size of 46 - 8 + 32000 = 32038.
            Array.Copy(BitConverter.GetBytes((int)audioLength), 0, _header, _header.Length - 4, 4);
            Array.Copy(BitConverter.GetBytes((int)(_header.Length - 8 + audioLength)), 0, _header, 4, 4);
            Save();
        }

        /// <summary>
        /// The header's copy of its bytes, for readers that hand the header out.
        /// </summary>
        internal byte[] GetHeaderBytes() => (byte[])_header?.Clone();

        /// <summary>
        /// Walks only the chunks held in the header, starting at offset 12 just past "WAVE". "RIFF"
        /// is special-cased to offset 0, so its size field can be read and set the same way as any
        /// chunk's.
        /// </summary>
        private int FindChunk(string chunkId)
        {
            if (_header == null)
            {
                return -1;
            }
            if (chunkId == "RIFF")
            {
                return 0;
            }
            int position = 12;
            while (position + 8 <= _header.Length)
            {
                if (Tag(_header, position) == chunkId)
                {
                    return position;
                }
                int size = BitConverter.ToInt32(_header, position + 4);
                position += 8 + size + (size & 1);
            }
            return -1;
        }

        /// <summary>
        /// Returns without doing anything when there is no writable stream. Otherwise it overwrites
        /// the stream from the start and truncates it, so the stream ends up holding the header
        /// alone.
        /// </summary>
        private void Save()
        {
            if (_stream == null || !_stream.CanWrite || _header == null)
            {
                return;
            }
            _stream.Seek(0, SeekOrigin.Begin);
            _stream.Write(_header, 0, _header.Length);
            _stream.SetLength(_header.Length);
        }

        private static string Tag(byte[] buffer, int offset)
        {
            return Encoding.ASCII.GetString(buffer, offset, 4);
        }
    }
}
