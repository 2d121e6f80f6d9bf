/*
 * Hands out attachment readers and writers that pass bytes straight through to the given stream,
 * after one shared check. CreateReader builds on CreateReaderStream, and CreateReaderStream and
 * CreateWriter each reject a null stream, then call EnsureUnencrypted, which throws
 * NotSupportedException for an encrypting site. The reader or writer owns the stream it wraps, so
 * disposing it disposes the caller's stream.
 */
using System;
using System.IO;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Client.API.Replication
{
    /// <summary>
    /// Opens attachment content for reading and writing. Content of a site without file
    /// encryption (or read with forceUnencrypted) passes through as it is. A site that encrypts its
    /// files needs the site's file key, which nothing in the client API provides: such content is
    /// refused rather than written or read in clear.
    /// </summary>
    internal class AttachmentReaderWriterFactory : IAttachmentReaderWriterFactory
    {
        public IAttachmentReader CreateReader(SiteData siteData, Stream inputStream, bool forceUnencrypted = false)
        {
            return new PlainAttachmentReader(CreateReaderStream(siteData, inputStream, forceUnencrypted));
        }

        public Stream CreateReaderStream(SiteData siteData, Stream inputStream, bool forceUnencrypted = false)
        {
            if (inputStream == null) throw new ArgumentNullException(nameof(inputStream));
            // The null check runs before the encryption check, so a null stream gives
            // ArgumentNullException even for a site that encrypts.
            EnsureUnencrypted(siteData, forceUnencrypted);
            return inputStream;
        }

        public IAttachmentWriter CreateWriter(SiteData siteData, Stream outputStream)
        {
            if (outputStream == null) throw new ArgumentNullException(nameof(outputStream));
            // Writing has no bypass: forceUnencrypted is always false here.
            EnsureUnencrypted(siteData, false);
            return new PlainAttachmentWriter(outputStream);
        }

        private static void EnsureUnencrypted(SiteData siteData, bool forceUnencrypted)
        {
            // A null siteData counts as unencrypted. The mode is compared as an int, so any value
            // at or below Disabled passes, and forceUnencrypted skips the check entirely.
            if (forceUnencrypted || siteData == null ||
                siteData.EncryptionMode <= (int)TalraLio.Rest.Client.Org.Models.EncryptionMode.Disabled)
            {
                return;
            }

            throw new NotSupportedException($"Attachments of a site with file encryption (mode {siteData.EncryptionMode}) need the site's file key, which is not available.");
        }

        private sealed class PlainAttachmentReader : IAttachmentReader
        {
            private readonly Stream _stream;

            public PlainAttachmentReader(Stream stream) { _stream = stream; }

            public int Read(byte[] buffer, int offset, int count) => _stream.Read(buffer, offset, count);

            public byte[] ReadAllBytes()
            {
                using (var memory = new MemoryStream())
                {
                    // CopyTo reads from the stream's current position to its end, so after earlier
                    // Read calls only the remaining bytes are returned.
                    _stream.CopyTo(memory);
                    return memory.ToArray();
                }
            }

            public void Dispose() => _stream.Dispose();
        }

        private sealed class PlainAttachmentWriter : IAttachmentWriter
        {
            private readonly Stream _stream;

            public PlainAttachmentWriter(Stream stream) { _stream = stream; }

            public void Write(byte[] buffer, int offset, int count) => _stream.Write(buffer, offset, count);

            public void WriteAllBytes(byte[] bytes) => _stream.Write(bytes, 0, bytes.Length);

            public void Dispose() => _stream.Dispose();
        }
    }
}
