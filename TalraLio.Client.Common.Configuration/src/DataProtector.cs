/*
 * Encrypts strings with Windows DPAPI at machine scope, mixing in a UTF-8 entropy string, and
 * carries the result as Base64 text; Decrypt reverses these steps. Any process on the same machine
 * can decrypt the result, but data protected on one machine cannot be decrypted on another. Both
 * directions return string.Empty for null or empty input.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TalraLio.Client.Common.Configuration
{
    /// <summary>
    /// Encrypts and decrypts strings with an entropy string, scoped to the current machine
    /// </summary>
    public class DataProtector : IDataEncrypt
    {
        public const string DefaultEntropyString = "TalraLio Data Protection";

        public virtual string Encrypt(string value, string entropyStr = DefaultEntropyString)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            var data = Encoding.UTF8.GetBytes(value);            
            byte[] entropy = Encoding.UTF8.GetBytes(entropyStr);          
            return Convert.ToBase64String(ProtectedData.Protect(data, entropy, DataProtectionScope.LocalMachine));
        }

        /// <summary>
        /// Gets Decrypted app setting
        /// </summary>
        /// <param name="value"></param>
        /// <param name="entropyStr"></param>
        /// <returns></returns>
        public virtual string Decrypt(string value, string entropyStr = DefaultEntropyString)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            // Throws FormatException when the text is not valid Base64.
            byte[] protectedData = Convert.FromBase64String(value);
            // Must be the same entropy string that was used to encrypt, or Unprotect throws a
            // CryptographicException.
            byte[] entropy = Encoding.UTF8.GetBytes(entropyStr);
            var unprotectedData = ProtectedData.Unprotect(protectedData, entropy, DataProtectionScope.LocalMachine);
            return Encoding.UTF8.GetString(unprotectedData);
        }
    }
}
