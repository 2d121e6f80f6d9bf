/*
 * Turns a hex SQL timestamp string such as "0x…" into an ETag string. It decodes the hex digits
 * into bytes, hashes them with MD5 and writes the hash as uppercase hex. The caller supplies the
 * MD5 instance.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

namespace TalraLio.Client.API.Synchronisation.Helpers
{
    internal static class TimestampConverter
    {
        /// <summary>
        /// Throws ArgumentNullException for a null or empty timestamp, or a null hash. Throws
        /// ArgumentException for a character that is not hex.
        /// </summary>
        public static string ToETag(MD5 md5Hash, string timestamp)
        {
            if (string.IsNullOrEmpty(timestamp))
            {
                throw new ArgumentNullException(nameof(timestamp));
            }

            if (md5Hash is null)
            {
                throw new ArgumentNullException(nameof(md5Hash));
            }

            // Remove the '0x' prefix from SQL timestamp
            timestamp = timestamp.Substring(2);

            if (string.IsNullOrEmpty(timestamp))
            {
                throw new ArgumentOutOfRangeException(nameof(timestamp), "Timestamp cannot be empty after removing '0x' prefix.");
            }

            // Convert hex string to byte array
            int length = timestamp.Length;
            // Two hex digits make one byte, so the digits after the prefix must come in pairs.
            int byteCount = length / 2;
            byte[] byteArray = new byte[byteCount];
            for (int i = 0, j = 0; i < length; i += 2, j++)
            {
                // Example: "1F" gives a high part of 0x10 and a low part of 0x0F, combined into
                // 0x1F.
                byte high = (byte)(CharToHex(timestamp[i]) << 4);
                byte low = CharToHex(timestamp[i + 1]);
                byteArray[j] = (byte)(high | low);
            }

            // Compute the MD5 hash and convert it to a hexadecimal string
            var hashBytes = md5Hash.ComputeHash(byteArray);
            // MD5 yields 16 bytes, so the ETag is always 32 characters.
            var hexChars = new char[hashBytes.Length * 2];
            for (int i = 0; i < hashBytes.Length; i++)
            {
                byte b = hashBytes[i];
                hexChars[i * 2] = GetHexChar(b >> 4); // Extract the high nibble.
                hexChars[i * 2 + 1] = GetHexChar(b & 0x0F); // Extract the low nibble.
            }

            return new string(hexChars);
        }

        private static byte CharToHex(char c)
        {
            return c switch
            {
                // Convert a hexadecimal character to its corresponding byte value.
                >= '0' and <= '9' => (byte)(c - '0'),
                >= 'A' and <= 'F' => (byte)(c - 'A' + 10),
                >= 'a' and <= 'f' => (byte)(c - 'a' + 10),
                _ => throw new ArgumentException($"Invalid hex character: {c}")
            };
        }

        /// <summary>
        /// Writes uppercase digits. For example, 11 gives 'A' + 1 = 'B'.
        /// </summary>
        private static char GetHexChar(int value) => (char)(value < 10 ? '0' + value : 'A' + (value - 10));
    }
}
