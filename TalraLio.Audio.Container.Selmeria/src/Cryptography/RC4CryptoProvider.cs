/*
 * Builds the legacy password record. The input is cut or zero-padded to 512 bytes, the MD5 digest
 * of that buffer becomes the RC4 key, and the same padded buffer is enciphered with it. No salt is
 * used, so a given password always gives the same record.
 */
using System.Linq;
using System.Security.Cryptography;

namespace TalraLio.Audio.Container.Selmeria.Cryptography
{
    /// <summary>
    /// The legacy password record: the 512-byte password buffer (0x01 marker, then the text)
    /// enciphered with RC4 under the MD5 digest of that buffer. It has no salt.
    /// </summary>
    internal class RC4CryptoProvider : ICryptoProvider
    {
        private const int RecordLength = 512;

        public bool IsProtected(byte[] buffer)
        {
            // A null or all-zero buffer counts as unprotected.
            return buffer != null && buffer.Any(b => b != 0);
        }

        public byte[] GetSalt(byte[] buffer)
        {
            return null;
        }

        public byte[] Protect(byte[] buffer, byte[] salt = null)
        {
            var data = new byte[RecordLength];
            // A 3-byte input gives 3 copied bytes and 509 zeros, and all 512 are hashed and
            // enciphered. A null buffer throws on Length.
            System.Array.Copy(buffer, data, System.Math.Min(buffer.Length, RecordLength));
            byte[] key;
            using (var md5 = MD5.Create())
            {
                key = md5.ComputeHash(data);
            }
            return Rc4(key, data);
        }

        private static byte[] Rc4(byte[] key, byte[] data)
        {
            var s = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                s[i] = (byte)i;
            }
            for (int i = 0, j = 0; i < 256; i++)
            {
                // Key scheduling repeats the 16-byte digest across the 256 entries.
                j = (j + s[i] + key[i % key.Length]) & 0xFF;
                var t = s[i]; s[i] = s[j]; s[j] = t;
            }
            var output = new byte[data.Length];
            for (int n = 0, i = 0, j = 0; n < data.Length; n++)
            {
                i = (i + 1) & 0xFF;
                j = (j + s[i]) & 0xFF;
                var t = s[i]; s[i] = s[j]; s[j] = t;
                output[n] = (byte)(data[n] ^ s[(s[i] + s[j]) & 0xFF]);
            }
            return output;
        }
    }
}
