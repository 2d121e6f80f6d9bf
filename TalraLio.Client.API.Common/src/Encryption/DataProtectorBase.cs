/*
 * Adds string overloads over the byte ones that subclasses implement. Encrypting turns the text
 * into UTF-8 bytes, runs them through the byte cipher and returns Base64; decrypting runs the same
 * steps in reverse, and null passes through as null.
 */
using System;
using System.Text;

namespace TalraLio.Client.API.Common.Encryption
{
    public abstract class DataProtectorBase : IDataProtector
    {
        public abstract byte[] Encrypt(byte[] plainText);
        public abstract byte[] Decrypt(byte[] cipherText);
        
        public virtual string Encrypt(string plainText)
        {
            if (plainText != null)
            {
                var bytes = Encoding.UTF8.GetBytes(plainText);
                bytes = Encrypt(bytes);
                return Convert.ToBase64String(bytes);
            }

            return null;
        }

        public virtual string Decrypt(string cipherText)
        {
            if (cipherText != null)
            {
                // Input that isn't Base64 throws FormatException before any decryption happens.
                var bytes = Convert.FromBase64String(cipherText);
                bytes = Decrypt(bytes);
                return Encoding.UTF8.GetString(bytes);
            }

            return null;
        }

        public virtual void Dispose() {}
    }
}
