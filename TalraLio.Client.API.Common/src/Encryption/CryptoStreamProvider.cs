/*
 * Wraps a stream in a CryptoStream that decrypts bytes as they are read or encrypts them as they
 * are written, and hands it back behind a small read/write interface. The input method gives the
 * reading side and the output method the writing side.
 */
using System.IO;
using System.Security.Cryptography;

namespace TalraLio.Client.API.Common.Encryption
{
    public class CryptoStreamProvider : ICryptoStreamProvider
    {
        public ICryptoStreamWrapper CreateInputStream(Stream inputStream, ICryptoTransform transform)
        {
            return new CryptoStreamWrapper(new CryptoStream(inputStream, transform, CryptoStreamMode.Read));
        }

        public ICryptoStreamWrapper CreateOutputStream(Stream outputStream, ICryptoTransform transform)
        {
            return new CryptoStreamWrapper(new CryptoStream(outputStream, transform, CryptoStreamMode.Write));
        }
    }

    public class CryptoStreamWrapper : ICryptoStreamWrapper
    {
        private CryptoStream _cryptoStream;

        public CryptoStreamWrapper(CryptoStream stream)
        {
            _cryptoStream = stream;
        }

        /// <summary>
        /// Disposing the CryptoStream writes the final padded block when writing and closes the
        /// underlying stream; clearing the field leaves the wrapper unusable afterwards.
        /// </summary>
        public void Dispose()
        {
            _cryptoStream.Dispose();
            _cryptoStream = null;
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            _cryptoStream.Write(buffer, offset, count);
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return _cryptoStream.Read(buffer, offset, count);
        }
    }
}
