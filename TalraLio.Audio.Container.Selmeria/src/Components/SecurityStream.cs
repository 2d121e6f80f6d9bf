/*
 * Writes and reads the container's encryption settings in their own "DataEx" stream. Writing
 * builds the whole record in memory, then replaces the stream's content. Reading loads the whole
 * stream, checks the version byte, and parses the mode and the four blocks in the order they were
 * written. Any read that runs past the end of the data surfaces as a SecurityException.
 */
using System;
using System.IO;
using TalraLio.Audio.Container.Selmeria.Components.Interfaces;
using TalraLio.Audio.Container.Selmeria.Exceptions;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.Container.Selmeria.Wrappers;

namespace TalraLio.Audio.Container.Selmeria.Components
{
    /// <summary>
    /// The "DataEx" stream: version byte 1, the mode (int32), then four length-prefixed byte
    /// blocks: nonce, site id digest, validation nonce, validation data (length 0 when absent).
    /// </summary>
    internal class SecurityStream : ISecurityStream
    {
        private const string StreamName = "DataEx";
        private const byte Version = 1;
        private readonly ICompoundFileWrapper _compoundFile;

        public SecurityStream(ICompoundFileWrapper compoundFile)
        {
            _compoundFile = compoundFile ?? throw new ArgumentNullException(nameof(compoundFile));
        }

        public void WriteSecurityData(EncryptionSettings encryptionSettings)
        {
            using (var ms = new MemoryStream())
            using (var writer = new BinaryWriter(ms))
            {
                // With a 16-byte nonce and the other three blocks absent, the record is 1 + 4 + (4
                // + 16) + 4 + 4 + 4 = 37 bytes. Integers are little-endian, as BinaryWriter writes
                // them.
                writer.Write(Version);
                writer.Write((int)encryptionSettings.EncryptionMode);
                WriteBlock(writer, encryptionSettings.Nonce);
                WriteBlock(writer, encryptionSettings.SiteIdDigest);
                WriteBlock(writer, encryptionSettings.ValidationNonce);
                WriteBlock(writer, encryptionSettings.ValidationData);
                writer.Flush();

                var stream = _compoundFile.StreamExists(StreamName) ? _compoundFile.GetStream(StreamName) : _compoundFile.CreateStream(StreamName);
                // Truncating first stops the tail of an older, longer record from surviving after
                // the new bytes.
                stream.SetLength(0);
                stream.Seek(0, SeekOrigin.Begin);
                var bytes = ms.ToArray();
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        public EncryptionSettings ReadSecurityData()
        {
            var stream = _compoundFile.GetStream(StreamName);
            var bytes = new byte[stream.Length];
            stream.Seek(0, SeekOrigin.Begin);
            int read = 0;
            // Reads until the buffer is full or the stream yields nothing, since one Read may
            // return fewer bytes. Parsing then uses only the count actually read.
            while (read < bytes.Length)
            {
                int n = stream.Read(bytes, read, bytes.Length - read);
                if (n <= 0) break;
                read += n;
            }
            try
            {
                using (var reader = new BinaryReader(new MemoryStream(bytes, 0, read)))
                {
                    if (reader.ReadByte() != Version)
                    {
                        throw new SecurityException("Unknown security data version");
                    }
                    var mode = (EncryptionMode)reader.ReadInt32();
                    // The nonce goes into the constructor. The digest is applied only when
                    // present. Validation data is set when either of its two blocks is present, so
                    // the other may be passed as null.
                    var settings = new EncryptionSettings(mode, ReadBlock(reader));
                    var digest = ReadBlock(reader);
                    if (digest != null)
                    {
                        settings.SetSiteIdDigest(digest);
                    }
                    var validationNonce = ReadBlock(reader);
                    var validationData = ReadBlock(reader);
                    if (validationNonce != null || validationData != null)
                    {
                        settings.SetValidationData(validationNonce, validationData);
                    }
                    return settings;
                }
            }
            catch (EndOfStreamException ex)
            {
                throw new SecurityException("The security data is incomplete", ex);
            }
        }

        private static void WriteBlock(BinaryWriter writer, byte[] block)
        {
            writer.Write(block?.Length ?? 0);
            if (block != null)
            {
                writer.Write(block);
            }
        }

        private static byte[] ReadBlock(BinaryReader reader)
        {
            int length = reader.ReadInt32();
            // Lengths outside 0 to 4096 mark the record as damaged. A zero length gives null, so
            // an empty block and an absent one read back the same.
            if (length < 0 || length > 4096)
            {
                throw new SecurityException("The security data is damaged");
            }
            return length == 0 ? null : reader.ReadBytes(length);
        }
    }
}
