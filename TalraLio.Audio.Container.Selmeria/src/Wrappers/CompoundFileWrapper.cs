/*
 * Wraps an OpenMcdf RootStorage whose named streams are loaded whole into memory on first access
 * and cached by name. Later lookups return the same wrapper, rewound to position 0. Changes stay
 * in those buffers until Save copies each changed buffer over its stream in the file and flushes
 * the root. Close saves unless told not to or read only, then disposes the buffers and the root.
 * Open or Create must come before any stream call, because _root is null until then. Creating and
 * renaming streams need a writable file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using OpenMcdf;

namespace TalraLio.Audio.Container.Selmeria.Wrappers
{
    /// <summary>
    /// The container's compound file (OLE structured storage), on OpenMcdf 3. Each named stream is
    /// opened once and shared by its users until the file is closed.
    /// </summary>
    internal class CompoundFileWrapper : ICompoundFileWrapper
    {
        private RootStorage _root;
        /// <summary>
        /// Lookups ignore case, so "Data" and "data" share one cached wrapper.
        /// </summary>
        private readonly Dictionary<string, CfStreamWrapper> _streams = new Dictionary<string, CfStreamWrapper>(StringComparer.OrdinalIgnoreCase);

        public bool IsNewFile { get; private set; }

        public bool ReadOnly { get; private set; }

        public void Open(string filePath)
        {
            Open(filePath, CFSUpdateMode.Update, CFSConfiguration.Default);
        }

        public void Open(string filePath, CFSUpdateMode updateMode, CFSConfiguration configuration)
        {
            var access = updateMode == CFSUpdateMode.ReadOnly ? FileAccess.Read : FileAccess.ReadWrite;
            // A file opened by path belongs to this wrapper, so LeaveOpen is cleared and the
            // FileStream is not kept open once the root is disposed.
            Open(new FileStream(filePath, FileMode.Open, access, FileShare.Read), updateMode, configuration & ~CFSConfiguration.LeaveOpen);
        }

        public void Open(Stream outputStream)
        {
            Open(outputStream, outputStream.CanWrite ? CFSUpdateMode.Update : CFSUpdateMode.ReadOnly, CFSConfiguration.Default);
        }

        public void Open(Stream outputStream, CFSUpdateMode updateMode, CFSConfiguration configuration)
        {
            _root = RootStorage.Open(outputStream, ToFlags(configuration));
            IsNewFile = false;
            // The file is read only when that is asked for, and also in Update mode if the stream
            // itself cannot write.
            ReadOnly = updateMode == CFSUpdateMode.ReadOnly || !outputStream.CanWrite;
        }

        public void Create(Stream outputStream)
        {
            Create(outputStream, CFSConfiguration.Default);
        }

        public void Create(Stream outputStream, CFSConfiguration configuration)
        {
            _root = RootStorage.Create(outputStream, OpenMcdf.Version.V3, ToFlags(configuration));
            IsNewFile = true;
            ReadOnly = false;
        }

        public void Create(string filePath)
        {
            Create(filePath, CFSConfiguration.Default);
        }

        public void Create(string filePath, CFSConfiguration configuration)
        {
            Create(new FileStream(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read), configuration & ~CFSConfiguration.LeaveOpen);
        }

        private static StorageModeFlags ToFlags(CFSConfiguration configuration)
        {
            // Only LeaveOpen carries over; Default and NoValidationException map to no OpenMcdf
            // flag.
            var flags = StorageModeFlags.None;
            if ((configuration & CFSConfiguration.LeaveOpen) != 0)
            {
                flags |= StorageModeFlags.LeaveOpen;
            }
            return flags;
        }

        public ICfStreamWrapper CreateStream(string streamName)
        {
            CheckWritable();
            // Any cached wrapper is dropped, and an existing entry is deleted, so the new stream
            // starts empty.
            Release(streamName);
            if (_root.ContainsEntry(streamName))
            {
                _root.Delete(streamName);
            }
            // An empty entry is made in the file at once and closed. The content lives in the
            // MemoryStream until Save writes it.
            _root.CreateStream(streamName).Dispose();
            var wrapper = new CfStreamWrapper(streamName, new MemoryStream());
            _streams[streamName] = wrapper;
            return wrapper;
        }

        public ICfStreamWrapper GetStream(string streamName)
        {
            if (!TryGetStream(streamName, out var stream))
            {
                throw new FileNotFoundException($"The compound file has no stream '{streamName}'");
            }
            return stream;
        }

        public bool TryGetStream(string streamName, out ICfStreamWrapper stream)
        {
            if (_streams.TryGetValue(streamName, out var cached))
            {
                // A cached wrapper is rewound each time it is handed out, so every holder of it
                // sees the position reset to 0.
                cached.Position = 0;
                stream = cached;
                return true;
            }
            if (_root.TryOpenStream(streamName, out CfbStream cfbStream))
            {
                var content = new MemoryStream();
                using (cfbStream)
                {
                    // The whole stream is copied into memory and the OpenMcdf stream is closed
                    // right away, so no file stream stays open.
                    cfbStream.CopyTo(content);
                }
                content.Position = 0;
                var wrapper = new CfStreamWrapper(streamName, content);
                _streams[streamName] = wrapper;
                stream = wrapper;
                return true;
            }
            stream = null;
            return false;
        }

        /// <summary>
        /// OpenMcdf 3 has no rename: the content moves to a new stream and the old one is deleted.
        /// </summary>
        public void RenameStream(string oldName, string newName)
        {
            CheckWritable();
            var source = GetStream(oldName);
            // The array is sized to the source length. The loop reads until it is full or the
            // source ends, and read counts the bytes obtained.
            var content = new byte[source.Length];
            source.Seek(0, SeekOrigin.Begin);
            int read = 0;
            while (read < content.Length)
            {
                int n = source.Read(content, read, content.Length - read);
                if (n <= 0) break;
                read += n;
            }
            // The old entry is released and deleted before CreateStream. Writing into the new
            // wrapper marks it dirty, so the next Save stores the content under newName.
            Release(oldName);
            _root.Delete(oldName);
            var target = CreateStream(newName);
            target.Write(content, 0, read);
        }

        public void Close(bool saveChanges = true)
        {
            if (_root == null)
            {
                return;
            }
            if (saveChanges && !ReadOnly)
            {
                Save();
            }
            foreach (var stream in _streams.Values)
            {
                stream.Dispose();
            }
            _streams.Clear();
            _root.Dispose();
            _root = null;
        }

        public void Save()
        {
            if (ReadOnly)
            {
                return;
            }
            foreach (var stream in _streams.Values)
            {
                // Clean buffers are skipped, so a stream that has only been read since loading is
                // not rewritten.
                if (!stream.Dirty)
                {
                    continue;
                }
                // The position is saved and restored around the copy, so a caller still holding
                // the wrapper keeps its place.
                long position = stream.Inner.Position;
                using (var target = _root.OpenStream(stream.Name))
                {
                    // The file stream is truncated before the copy, so content that has shrunk
                    // leaves no old tail behind.
                    target.SetLength(0);
                    stream.Inner.Position = 0;
                    stream.Inner.CopyTo(target);
                }
                stream.Inner.Position = position;
                stream.Dirty = false;
            }
            _root.Flush(false);
        }

        public long GetStreamLength(string streamName)
        {
            // A missing stream gives 0 instead of throwing; a present one is loaded into the cache
            // as a side effect.
            return TryGetStream(streamName, out var stream) ? stream.Length : 0;
        }

        public bool StreamExists(string streamName)
        {
            // A stream counts as present if it is cached or is an entry in the file.
            return _streams.ContainsKey(streamName) || _root.ContainsEntry(streamName);
        }

        private void Release(string streamName)
        {
            if (_streams.TryGetValue(streamName, out var stream))
            {
                stream.Dispose();
                _streams.Remove(streamName);
            }
        }

        private void CheckWritable()
        {
            if (ReadOnly)
            {
                throw new InvalidOperationException("The compound file is open read only");
            }
        }
    }
}
