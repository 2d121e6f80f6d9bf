/*
 * Builds and checks the header at the front of an encrypted file. CreateHeader writes a marker, a
 * version, and a known phrase encrypted with the caller's key under a random salt. A second random
 * salt is kept for the data. GetHeaderFromStream reads the fixed-size header back and decrypts the
 * phrase with the supplied key. If the phrase is not found, the key or header is rejected.
 * StreamHasHeader only checks the marker and rewinds the stream, while GetHeaderFromStream leaves
 * the stream just after the header.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using TalraLio.Client.API.Common.Encryption;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Services.Helpers;

namespace TalraLio.Client.API.Services.Providers
{
    public class FileHeaderProvider : IFileHeaderProvider
    {
        private const string TestHeader = "BEncrypt";
        private const string TestPhrase = "Typ00n5!";
        private const int CurrentVersion = 1;

        private readonly ICryptoProvider _cryptoProvider;
        private readonly IRandomNumberGenerator _randomNumberGenerator;
        private readonly ICryptoStreamProvider _cryptoStreamProvider;

        public FileHeaderProvider(ICryptoProvider cryptoProvider, IRandomNumberGenerator randomNumberGenerator, ICryptoStreamProvider cryptoStreamProvider)
        {
            _cryptoProvider = cryptoProvider;
            _randomNumberGenerator = randomNumberGenerator;
            _cryptoStreamProvider = cryptoStreamProvider;
        }

        public FileHeader CreateHeader(byte[] keyBytes)
        {
            FileHeader header = new FileHeader();

            header.TestHeader = Encoding.UTF8.GetBytes(TestHeader);
            header.Version = CurrentVersion;
            // This salt is the IV for the test phrase. It must be stored in the header so
            // IsHeaderValid can decrypt with the same IV.
            header.TestPhraseSalt = GenerateInitializationVector();

            /*-- Encrypt test phrase to create test phrase bytes */
            var cryptoSettings = new CryptoSettings { CryptoService = CryptoService.Rijndael , IVBytes = header.TestPhraseSalt, KeyBytes = keyBytes };
            var transform = _cryptoProvider.GetEncryptor(cryptoSettings);
            header.TestPhrase = Transform(Encoding.UTF8.GetBytes(TestPhrase), transform);

            // DataSalt is separate from TestPhraseSalt, so the file body does not reuse the test
            // phrase's IV.
            header.DataSalt = GenerateInitializationVector();

            return header;
        }

        public FileHeader GetHeaderFromStream(Stream stream, byte[] keyBytes)
        {
            // The buffer size is the marshalled size of the FileHeader struct, so the layout on
            // disk must match that struct exactly.
            byte[] headerBytes = new byte[Marshal.SizeOf(typeof(FileHeader))];

            stream.Read(headerBytes, 0, headerBytes.Length);
            FileHeader streamHeader = StructSerializer.RawDeserialize<FileHeader>(headerBytes, 0);

            if (IsHeaderValid(streamHeader, keyBytes))
            {
                return streamHeader;
            }
            
            // Thrown when the key cannot decrypt the test phrase, which covers a wrong key as well
            // as damaged header bytes.
            throw new InvalidDataException("File header corrupt");
        }

        public bool StreamHasHeader(Stream stream)
        {
            bool streamHasHeader = false;
            byte[] headerBytes = new byte[Marshal.SizeOf(typeof(FileHeader))];

            stream.Read(headerBytes, 0, headerBytes.Length);
            FileHeader streamHeader = StructSerializer.RawDeserialize<FileHeader>(headerBytes, 0);

            if (Encoding.UTF8.GetString(streamHeader.TestHeader).Equals(TestHeader))
            {
                streamHasHeader = true;
            }

            // The stream returns to the start, so the stream must be seekable. Callers can then
            // read the header again with GetHeaderFromStream.
            stream.Seek(0, SeekOrigin.Begin);

            return streamHasHeader;
        }

        private bool IsHeaderValid(FileHeader header, byte[] keyBytes)
        {
            var cryptoSettings = new CryptoSettings { CryptoService = CryptoService.Rijndael , IVBytes = header.TestPhraseSalt, KeyBytes = keyBytes };
            var transform = _cryptoProvider.GetDecryptor(cryptoSettings);
            string testPhrase = Encoding.UTF8.GetString(Transform(header.TestPhrase, transform));

            // Decryption succeeds only with the key and salt used in CreateHeader, so finding the
            // phrase confirms keyBytes.
            return testPhrase.Contains(TestPhrase);
        }

        private byte[] Transform(byte[] buffer, ICryptoTransform transform)
        {
            var output = new MemoryStream();

            // The crypto stream is disposed before output is read, so any final block written on
            // disposal ends up in the returned array.
            using (var cs = _cryptoStreamProvider.CreateOutputStream(output, transform))
            {
                cs.Write(buffer, 0, buffer.Length);
            }

            return output.ToArray();
        }

        private byte[] GenerateInitializationVector()
        {
            // 16 bytes, matching the 128-bit block size of the Rijndael settings used here; all
            // the bytes are random and non-zero.
            byte[] ivector = new byte[16];
            _randomNumberGenerator.GetNonZeroBytes(ivector);

            return ivector;
        }
    }
}
