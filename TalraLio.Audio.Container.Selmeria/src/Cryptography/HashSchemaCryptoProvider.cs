/*
 * Turns a password buffer into a fixed 53-byte record of marker, salt length, salt and PBKDF2
 * hash, and recognises such records. To check a password, GetSalt takes the salt from a stored
 * record, and Protect with that salt rebuilds a record that matches the stored one byte for byte
 * when the password is the same.
 */
using System;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using TalraLio.Audio.Container.Selmeria.Components;

namespace TalraLio.Audio.Container.Selmeria.Cryptography
{
    /// <summary>
    /// The salted hash password record: the marker "HSH1", a salt length byte, the salt, and the
    /// PBKDF2 (HMAC-SHA256) hash of the UTF-16 password.
    /// </summary>
    internal class HashSchemaCryptoProvider : ICryptoProvider
    {
        private static readonly byte[] Marker = Encoding.ASCII.GetBytes("HSH1");
        private const int SaltLength = 16;
        private const int HashLength = 32;
        private const int Iterations = 10000;

        public static bool IsSupported(byte[] buffer)
        {
            // Requires at least 4 + 1 + 16 + 32 = 53 bytes, the marker at the start, and a salt
            // length byte of exactly 16.
            return buffer != null && buffer.Length >= Marker.Length + 1 + SaltLength + HashLength &&
                   buffer.Take(Marker.Length).SequenceEqual(Marker) && buffer[Marker.Length] == SaltLength;
        }

        public bool IsProtected(byte[] buffer)
        {
            return IsSupported(buffer);
        }

        public byte[] GetSalt(byte[] buffer)
        {
            if (!IsSupported(buffer))
            {
                return null;
            }
            var salt = new byte[SaltLength];
            Array.Copy(buffer, Marker.Length + 1, salt, 0, SaltLength);
            return salt;
        }

        public byte[] Protect(byte[] buffer, byte[] salt = null)
        {
            // Without a salt, a fresh random 16-byte one is made. A given salt must hold at least
            // 16 bytes, since Array.Copy below copies that many.
            if (salt == null)
            {
                salt = new byte[SaltLength];
                RandomGenerator.Fill(salt);
            }
            var generator = new Pkcs5S2ParametersGenerator(new Sha256Digest());
            generator.Init(buffer, salt, Iterations);
            var hash = ((KeyParameter)generator.GenerateDerivedMacParameters(HashLength * 8)).GetKey();

            var record = new byte[Marker.Length + 1 + SaltLength + HashLength];
            Array.Copy(Marker, record, Marker.Length);
            record[Marker.Length] = SaltLength;
            Array.Copy(salt, 0, record, Marker.Length + 1, SaltLength);
            Array.Copy(hash, 0, record, Marker.Length + 1 + SaltLength, HashLength);
            return record;
        }
    }
}
