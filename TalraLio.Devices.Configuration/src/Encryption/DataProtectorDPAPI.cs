/*
 * Implements the byte-level protector with Windows DPAPI through ProtectedData, using the scope
 * and entropy chosen at construction for every call.
 */
using System.Security.Cryptography;
using TalraLio.Devices.Configuration.Encryption;

namespace TalraLio.Devices.Configuration.Encryption
{
    public class DataProtectorDPAPI : DataProtectorBase
    {
        private readonly DataProtectionScope _scope;
        private readonly byte[] _entropy;

        public DataProtectorDPAPI(DataProtectionScope scope, byte[] entropy)
        {
            _scope = scope;
            _entropy = entropy;
        }

        public override byte[] Encrypt(byte[] plainText)
        {
            return ProtectedData.Protect(plainText, _entropy, _scope);
        }

        public override byte[] Decrypt(byte[] cipherText)
        {
            // Unprotect succeeds only with the same entropy and, for CurrentUser scope, the same
            // Windows user that protected the data.
            return ProtectedData.Unprotect(cipherText, _entropy, _scope);
        }
    }
}
