/*
 * Encrypts and decrypts whole byte arrays in memory with one symmetric algorithm and exposes that
 * algorithm's key and IV. The encryptor and decryptor are created on first use and then reused, so
 * Key and IV must be set before the first Encrypt or Decrypt call to take effect.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace TalraLio.Client.API.Common.Encryption
{
    public class DataProtectorSymmetric : DataProtectorBase, IDataProtectorSymmetric
    {
        private readonly SymmetricAlgorithm _algorithm;
        private ICryptoTransform _encryptor;
        private ICryptoTransform _decryptor;

        /// <summary>
        /// A new algorithm instance makes its own random key and IV unless Key and IV are set.
        /// </summary>
        public DataProtectorSymmetric() : this(SymmetricAlgorithm.Create())
        {
        }

        public DataProtectorSymmetric(SymmetricAlgorithm algorithm)
        {
            if (algorithm == null)
            {
                throw new ArgumentNullException(nameof(algorithm));
            }

            _algorithm = algorithm;
        }

        public override byte[] Encrypt(byte[] plainText)
        {
            byte[] protectedData;
            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, GetEncryptor(), CryptoStreamMode.Write))
                {
                    using (var binaryWriter = new BinaryWriter(cryptoStream))
                    {
                        binaryWriter.Write(plainText);
                    }
                }
                // ToArray runs only after the crypto stream is disposed, because only then is the
                // final padded block written; with PKCS7 padding and a 16-byte block, 5 bytes
                // encrypt to 16 and 16 bytes to 32.
                protectedData = memoryStream.ToArray();
            }

            return protectedData;
        }

        public override byte[] Decrypt(byte[] cipherText)
        {
            byte[] plainText;
            using (var memoryStream = new MemoryStream(cipherText))
            {
                using (var cryptoStream = new CryptoStream(memoryStream, GetDecryptor(), CryptoStreamMode.Read))
                {
                    using (var binaryReader = new BinaryReader(cryptoStream))
                    {
                        // ReadBytes stops at the end of the stream, and the decrypted text is
                        // never longer than the ciphertext, so asking for the ciphertext length
                        // returns all of the plaintext, such as 16 bytes from 32.
                        plainText = binaryReader.ReadBytes(cipherText.Length);
                    }
                }
            }

            return plainText;
        }

        public SymmetricAlgorithm Algorithm => _algorithm;

        public byte[] Key
        {
            get
            {
                return _algorithm.Key;
            }
            set
            {
                _algorithm.Key = value;
            }
        }

        public byte[] IV
        {
            get
            {
                return _algorithm.IV;
            }
            set
            {
                _algorithm.IV = value;
            }
        }

        private ICryptoTransform GetEncryptor()
        {
            return _encryptor ?? (_encryptor = _algorithm.CreateEncryptor());
        }

        private ICryptoTransform GetDecryptor()
        {
            return _decryptor ?? (_decryptor = _algorithm.CreateDecryptor());
        }

        public override void Dispose()
        {
            _algorithm.Clear();
        }
    }
}
