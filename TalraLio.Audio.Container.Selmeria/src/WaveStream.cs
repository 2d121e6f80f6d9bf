/*
 * Presents a container as one seekable wave file whose positions run over the header first and
 * then the edited audio. The transaction manager holds records that map each output range to a
 * byte range of either the Wave source (the header) or the Data source (the audio), and Read
 * follows those records. Writing first gathers bytes until a header parses, then appends audio to
 * the end of Data under one open transaction per run of writes. Initialize must run before any
 * other member, and Close writes the final data size back into the header and saves.
 */
using System;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using TalraLio.Audio.Container.Selmeria.Components;
using TalraLio.Audio.Container.Selmeria.Components.Interfaces;
using TalraLio.Audio.Container.Selmeria.Exceptions;
using TalraLio.Audio.Container.Selmeria.Interfaces;
using TalraLio.Audio.Container.Selmeria.Managers;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.Container.Selmeria.Wrappers;

namespace TalraLio.Audio.Container.Selmeria
{
    /// <summary>
    /// The Selmeria dictation container: a compound file whose "Wave" stream holds the wave
    /// header, "Data" the audio (AES-CTR enciphered when the security settings give a key),
    /// "Transaction" (or "Transaction1" when password protected) the edit records that map the
    /// data onto the output, "Password" the password record and "DataEx" the security data.
    /// Read and the length describe the whole wave file: header first, then the edited audio.
    /// </summary>
    internal class WaveStream : IWaveStream, IWaveStreamReader, IWaveStreamWriter, IInternalWaveStream
    {
        private readonly ICompoundFileWrapper _compoundFile;
        private readonly ISecurityManager _securityManager;
        private readonly ITransactionManager _transactionManager;
        private readonly IWaveHeaderManager _headerManager;
        private readonly IDataStreamFactory _dataStreamFactory;
        private IPasswordManager _passwordManager;
        private IDataStream _data;
        private IDataStream _wave;
        private ICfStreamWrapper _waveCfStream;
        /// <summary>
        /// Holds the bytes written before a header parses; it is null once the header is known.
        /// </summary>
        private MemoryStream _pendingHeader;
        /// <summary>
        /// Position in the output, where 0 is the first header byte.
        /// </summary>
        private long _position;
        /// <summary>
        /// Set by Protect, Unlock or UnlockInternal. It only matters while a password record
        /// exists.
        /// </summary>
        private bool _unlocked;
        private bool _closed;
        /// <summary>
        /// Chosen by BeginWrite and applied to the next transaction that Write opens.
        /// </summary>
        private WriteMode _writeMode = WriteMode.Overwrite;

        /// <summary>
        /// Builds the default collaborators; the second constructor takes them as arguments so they
        /// can be substituted.
        /// </summary>
        internal WaveStream(ICompoundFileWrapper compoundFile)
            : this(compoundFile, new SecurityManager(compoundFile), new TransactionManager(), new WaveHeaderManager(), new DataStreamFactory())
        {
        }

        internal WaveStream(ICompoundFileWrapper compoundFile, ISecurityManager securityManager, ITransactionManager transactionManager,
            IWaveHeaderManager headerManager, IDataStreamFactory dataStreamFactory)
        {
            _compoundFile = compoundFile;
            _securityManager = securityManager;
            _transactionManager = transactionManager;
            _headerManager = headerManager;
            _dataStreamFactory = dataStreamFactory;
        }

        /// <summary>
        /// Sets the container up: security first (a wrong site id fails here), then the password
        /// record, the transactions and the two data sources.
        /// </summary>
        internal void Initialize(SecurityInfo securityInfo, WaveFormatEx waveFormat)
        {
            // A null SecurityInfo opens the container with encryption disabled and no site id.
            _securityManager.Initialize(securityInfo ?? new SecurityInfo(EncryptionMode.Disabled, null));
            _passwordManager = new PasswordManager(_compoundFile);
            // The password manager must be created first, because the transaction manager is told
            // here whether a password record is present.
            _transactionManager.Initialise(_compoundFile, _passwordManager.IsProtected());
            // The factory receives the security manager before either data source is created.
            _dataStreamFactory.Initialize(_compoundFile, _securityManager);
            _data = _dataStreamFactory.Create(DataSource.Data);
            _wave = _dataStreamFactory.Create(DataSource.Wave);
            _waveCfStream = _compoundFile.GetStream("Wave");

            if (_compoundFile.IsNewFile)
            {
                // With a format, a new file gets its header written to the Wave stream now, plus a
                // record mapping it to the start of the output. Without one, the header arrives
                // later through Write.
                if (waveFormat != null)
                {
                    _headerManager.Initialize(_waveCfStream as Stream, waveFormat);
                    _transactionManager.AddWaveHeader(_headerManager.HeaderSize);
                }
                else
                {
                    _headerManager.Initialize(_waveCfStream as Stream);
                }
            }
            else
            {
                _headerManager.Initialize(_waveCfStream as Stream);
                if (!_headerManager.HeaderExists)
                {
                    throw new WaveStreamException("Invalid Selmeria wave stream, the wave header is missing");
                }
                // Stored records place the audio after the header; the header itself is mapped
                // from the "Wave" stream in memory only.
                _transactionManager.AddWaveRecord(0, 0, _headerManager.HeaderSize);
            }
        }

        /// <summary>
        /// Before any header exists, the length is just the bytes held as pending header.
        /// Afterwards it is the transactions' AudioLength, which includes the header's mapping.
        /// </summary>
        public long Length => _headerManager.HeaderExists ? _transactionManager.AudioLength : (_pendingHeader?.Length ?? 0);

        public long Position => _position;

        /// <summary>
        /// Header bytes are left out, so a file with no audio reports zero whatever its header
        /// size.
        /// </summary>
        public TimeSpan TotalTime => BytesToTime(Length - DataOffset);

        public TimeSpan CurrentTime
        {
            get => BytesToTime(_position - DataOffset);
            set
            {
                var format = WaveFormat;
                // Example: 0.5 s of GSM is 812 bytes, which rounds down to the 65-byte block
                // boundary at 780. The result is measured from DataOffset, and Seek then clamps it
                // to Length.
                long bytes = format == null ? 0 : (long)(value.TotalSeconds * format.AvgBytesPerSec);
                if (format != null && format.BlockAlign > 0)
                {
                    bytes -= bytes % format.BlockAlign;
                }
                Seek(DataOffset + bytes, SeekOrigin.Begin);
            }
        }

        public WaveFormatEx WaveFormat => _headerManager.GetFormat();

        public long DataOffset => _headerManager.GetDataOffset();

        public bool IsEncrypted
        {
            get
            {
                var settings = _securityManager.EncryptionSettings;
                // True when a mode other than Disabled is set but the settings hold no key.
                return settings != null && settings.EncryptionMode != EncryptionMode.Disabled && settings.Key == null;
            }
        }

        public bool IsProtected => _passwordManager.IsProtected();

        /// <summary>
        /// An unprotected container is never locked.
        /// </summary>
        public bool IsLocked => IsProtected && !_unlocked;

        public void Protect(string password)
        {
            CheckOpen();
            // Sets the password and leaves this stream unlocked, so the caller can keep using it.
            _passwordManager.AddPassword(password);
            _unlocked = true;
        }

        public void UnProtect()
        {
            CheckOpen();
            // Removing the password requires the stream to be unlocked first.
            if (IsLocked)
            {
                throw new WaveStreamException("The wave stream is locked, unlock it before removing its password");
            }
            _passwordManager.RemovePassword();
        }

        public bool Unlock(string password)
        {
            // A failed check also relocks a stream that was unlocked before.
            _unlocked = _passwordManager.CheckPassword(password);
            return _unlocked;
        }

        public bool UnlockInternal()
        {
            // Unlocks without checking any password.
            _unlocked = true;
            return true;
        }

        public long Seek(long offset, SeekOrigin origin)
        {
            // SeekOrigin.End is relative to Length, which includes the header. A target past the
            // end is clamped to Length rather than rejected, so Seek(10, SeekOrigin.End) lands on
            // Length.
            long target = origin == SeekOrigin.Begin ? offset : origin == SeekOrigin.Current ? _position + offset : Length + offset;
            if (target < 0)
            {
                throw new IOException("An attempt was made to move the position before the beginning of the stream");
            }
            _position = Math.Min(target, Length);
            return _position;
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            CheckReadable();
            int total = 0;
            while (total < count && _position < _transactionManager.AudioLength)
            {
                // Example: a record at AudioPosition 46 covering 1000 bytes from FilePosition 0,
                // read at position 100 with count 4096, gives inRecord 54. It copies up to 946
                // bytes starting at offset 54 of its source, and the loop then moves on to the
                // next record.
                var record = _transactionManager.FindTransactionRecordForPosition(_position);
                if (record == null)
                {
                    // A position that no record covers ends the read early.
                    break;
                }
                long inRecord = _position - record.AudioPosition;
                int n = (int)Math.Min(count - total, record.Length - inRecord);
                var source = record.Source == DataSource.Wave ? _wave : _data;
                source.Seek(record.FilePosition + inRecord, SeekOrigin.Begin);
                int read = source.Read(buffer, offset + total, n);
                // A source that yields nothing ends the read rather than looping.
                if (read <= 0)
                {
                    break;
                }
                total += read;
                _position += read;
            }
            return total;
        }

        public byte[] ReadWaveHeader()
        {
            // Only the concrete WaveHeaderManager can hand out its bytes; with any other
            // implementation this returns null.
            return (_headerManager as WaveHeaderManager)?.GetHeaderBytes();
        }

        public void CopyTo(Stream destination)
        {
            var buffer = new byte[64 * 1024];
            // Starts from position 0, so the copy is the whole wave file with the header included,
            // and the position is left at the end.
            Seek(0, SeekOrigin.Begin);
            int read;
            while ((read = Read(buffer, 0, buffer.Length)) > 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        public void BeginWrite(WriteMode mode)
        {
            CheckWritable();
            // Closes the current record so that the next Write opens a new one with the new mode.
            if (_transactionManager.TransactionOpen)
            {
                _transactionManager.StopTransaction();
            }
            _writeMode = mode;
        }

        /// <summary>
        /// Until the wave header is known the bytes collect as header; once it parses, the bytes
        /// after it are audio. Audio is appended to "Data" under an open transaction at the
        /// current position (overwrite or insert, as BeginWrite chose).
        /// </summary>
        public void Write(byte[] buffer, int offset, int count)
        {
            CheckWritable();
            if (!_headerManager.HeaderExists)
            {
                if (_pendingHeader == null)
                {
                    _pendingHeader = new MemoryStream();
                }
                // The position advances over header bytes too, so before parsing it equals the
                // pending length.
                _pendingHeader.Write(buffer, offset, count);
                _position += count;
                var pending = _pendingHeader.ToArray();
                // The whole pending buffer is parsed again on each Write until the data chunk
                // header is complete.
                if (!_headerManager.TryParseHeader(pending, out int headerSize))
                {
                    return;
                }
                _pendingHeader = null;
                _transactionManager.AddWaveHeader(headerSize);
                // Example: a first Write of 100 bytes holding a 46-byte header maps the header and
                // sets the position to 46. The other 54 bytes then go through the audio path
                // below.
                _position = headerSize;
                if (pending.Length > headerSize)
                {
                    Write(pending, headerSize, pending.Length - headerSize);
                }
                return;
            }

            // Audio may only be written at or after DataOffset.
            if (_position < DataOffset)
            {
                throw new WaveStreamException("The wave header cannot be overwritten");
            }
            if (!_transactionManager.TransactionOpen)
            {
                // The record's file position is the current end of Data, and its output position
                // is the current one. Later Writes extend the same record until EndWrite or
                // BeginWrite closes it.
                _transactionManager.StartTransaction(_data.Length, _position,
                    _writeMode == WriteMode.Insert ? TransactionType.Insert : TransactionType.Overwrite);
            }
            // Data is only appended to. Where these bytes appear in the output is set by the open
            // record.
            _data.Seek(0, SeekOrigin.End);
            _data.Write(buffer, offset, count);
            _transactionManager.IncreaseLength(count);
            _position += count;
        }

        public void EndWrite()
        {
            // Does nothing when no transaction is open.
            if (_transactionManager.TransactionOpen)
            {
                _transactionManager.StopTransaction();
            }
        }

        public void Clip(TimeSpan start, TimeSpan end)
        {
            // Times are converted through TimeToBytes, so both ends fall on BlockAlign boundaries.
            Clip((int)TimeToBytes(start), (int)TimeToBytes(end));
        }

        /// <summary>
        /// Keeps the audio bytes [startPosition, endPosition) and deletes the rest; positions are
        /// counted from the start of the audio data.
        /// </summary>
        public void Clip(int startPosition, int endPosition)
        {
            CheckWritable();
            // Any open write is closed first, so its record is complete before clipping.
            EndWrite();
            int header = (int)DataOffset;
            int audioEnd = (int)_transactionManager.AudioLength;
            int filePosition = (int)_data.Length;
            // Example: with a 46-byte header, an audio end of 1046 and Clip(100, 300), the tail
            // [346, 1046) is clipped first and then the head [46, 146). The filePosition passed to
            // both calls is the current end of Data.
            if (header + endPosition < audioEnd)
            {
                _transactionManager.Clip(filePosition, header + endPosition, audioEnd);
            }
            // A start of 0 keeps the head, and nothing is clipped there.
            if (startPosition > 0)
            {
                _transactionManager.Clip(filePosition, header, header + startPosition);
            }
            // The position is pulled back into range if the clip shortened the output.
            _position = Math.Min(_position, Length);
        }

        /// <summary>
        /// Each access wraps this stream in a new adapter.
        /// </summary>
        public Stream AsStream => new WaveStreamAdapter(this);

        public IStream AsNativeStream => new NativeStreamAdapter(AsStream);

        /// <summary>
        /// Finishes any open transaction, writes the audio length into the header, records the
        /// protection state in the transaction stream's name and saves the compound file.
        /// </summary>
        public void Close()
        {
            if (_closed)
            {
                return;
            }
            // The stream is marked closed first, so a second Close or Dispose returns at once.
            _closed = true;
            if (!_compoundFile.ReadOnly)
            {
                EndWrite();
                if (_headerManager.HeaderExists)
                {
                    // Example: an AudioLength of 1046 behind a 46-byte header stores a data size
                    // of 1000.
                    _headerManager.UpdateDataSize(_transactionManager.AudioLength - _headerManager.HeaderSize);
                }
                _transactionManager.Close(IsProtected);
            }
            else
            {
                // A read-only container skips the header update and closes the transactions with
                // the password manager's state.
                _transactionManager.Close(_passwordManager.IsProtected());
            }
            // The compound file is saved only when it was writable.
            _compoundFile.Close(!_compoundFile.ReadOnly);
        }

        public void Dispose()
        {
            Close();
        }

        private TimeSpan BytesToTime(long bytes)
        {
            var format = WaveFormat;
            // Non-positive byte counts, a missing format or a zero byte rate all give zero. For
            // the PCM format, 32000 bytes give one second.
            if (format == null || format.AvgBytesPerSec == 0 || bytes <= 0)
            {
                return TimeSpan.Zero;
            }
            return TimeSpan.FromSeconds((double)bytes / format.AvgBytesPerSec);
        }

        private long TimeToBytes(TimeSpan time)
        {
            var format = WaveFormat;
            if (format == null)
            {
                return 0;
            }
            long bytes = (long)(time.TotalSeconds * format.AvgBytesPerSec);
            // The byte count is rounded down to whole blocks. For GSM, 1.0 s is 1625 bytes, which
            // is already 25 blocks of 65.
            return format.BlockAlign > 0 ? bytes - bytes % format.BlockAlign : bytes;
        }

        private void CheckOpen()
        {
            if (_closed)
            {
                throw new ObjectDisposedException(nameof(WaveStream));
            }
        }

        private void CheckReadable()
        {
            CheckOpen();
            if (IsLocked)
            {
                throw new WaveStreamException("The wave stream is password protected, unlock it before reading");
            }
        }

        private void CheckWritable()
        {
            // Writable implies readable and open, so every write also checks the lock.
            CheckReadable();
            if (_compoundFile.ReadOnly)
            {
                throw new WaveStreamException("The wave stream is open read only");
            }
        }
    }
}
