/*
 * Encrypts byte arrays with a symmetric algorithm, by default AesManaged, using PKCS7 padding. The
 * key is generated once per instance, and the IV is regenerated by each Encrypt, so a caller that
 * stores ciphertext must also read Key and that call's IV. Disposing releases both the algorithm
 * and the current encryptor, and runs at most once.
 */
namespace TalraLio.Client.Logging.Encryption
{
    using System;
    using System.IO;
    using System.Security.Cryptography;

    /// <summary>
    /// Holds one random AES key for its lifetime. Every Encrypt call draws a new random IV, which IV
    /// returns until the next call.
    /// </summary>
    public class AesDataProtector : IAesDataProtector, IDisposable
    {
        private readonly SymmetricAlgorithm _algorithm;
        /// <summary>
        /// Rebuilt on every Encrypt, because an encryptor is tied to the IV the algorithm holds
        /// when it is created.
        /// </summary>
        private ICryptoTransform _encryptor;
        private bool _disposed;

        public AesDataProtector()
            : this(new AesManaged())
        {
        }

        internal AesDataProtector(SymmetricAlgorithm algorithm)
        {
            this._algorithm = algorithm ?? throw new ArgumentNullException(nameof(algorithm));
            _algorithm.Padding = PaddingMode.PKCS7;
            _algorithm.GenerateKey();
            _encryptor = _algorithm.CreateEncryptor();
        }

        public byte[] Encrypt(byte[] plainText)
        {
            _algorithm.GenerateIV();
            // The previous encryptor is disposed first, and the new one takes the IV generated
            // just above.
            _encryptor.Dispose();
            _encryptor = _algorithm.CreateEncryptor();
            using (var ms = new MemoryStream())
            {
                // Disposing the CryptoStream writes the final padded block into ms, so ToArray
                // must run after this block closes; with a 16-byte AES block, 20 input bytes give
                // 32 output bytes.
                using (var cryptoStream = new CryptoStream(ms, _encryptor, CryptoStreamMode.Write))
                {
                    // A null plainText fails here on Length, after the IV has already been
                    // replaced.
                    cryptoStream.Write(plainText, 0, plainText.Length);
                }

                return ms.ToArray();
            }
        }

        public byte[] Key => _algorithm.Key;

        public byte[] IV => _algorithm.IV;

        /// <summary>
        /// The _disposed flag makes repeat calls return at once; the finalizer passes false, which
        /// skips the managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                _algorithm?.Dispose();
                _encryptor?.Dispose();
            }
            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~AesDataProtector()
        {
            Dispose(false);
        }
    }
}
