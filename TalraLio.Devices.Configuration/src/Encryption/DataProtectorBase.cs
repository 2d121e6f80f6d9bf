/*
 * Adds string forms of encryption on top of the byte-level Encrypt and Decrypt that each subclass
 * implements: text goes in as UTF-8, and ciphertext travels as Base64.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using TalraLio.Devices.Configuration.Encryption;

namespace TalraLio.Devices.Configuration.Encryption
{
    public abstract class DataProtectorBase : IDataProtector
    {
        public abstract byte[] Encrypt(byte[] plainText);

        public abstract byte[] Decrypt(byte[] cipherText);

        public virtual string Encrypt(string plainText)
        {
            if (plainText != null)
            {
                var textBytes = Encoding.UTF8.GetBytes(plainText);
                textBytes = Encrypt(textBytes);
                return Convert.ToBase64String(textBytes);
            }
            // Null plaintext yields null rather than throwing.
            return null;
        }

        public virtual string Decrypt(string cipherText)
        {
            if (cipherText != null)
            {
                // A string that is not valid Base64 makes Convert.FromBase64String throw a
                // FormatException before any decryption is tried.
                var cipherTextBytes = Convert.FromBase64String(cipherText);
                cipherTextBytes = Decrypt(cipherTextBytes);
                return Encoding.UTF8.GetString(cipherTextBytes);
            }
            return null;
        }

        public virtual void Dispose()
        {
        }
    }
}
