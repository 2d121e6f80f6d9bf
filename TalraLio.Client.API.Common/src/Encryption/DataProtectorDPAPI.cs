/*
 * Protects bytes with Windows DPAPI under a fixed scope and optional entropy; the data can only be
 * unprotected with the same entropy and within the same scope, such as the same user for
 * CurrentUser.
 */
using System.Security.Cryptography;

namespace TalraLio.Client.API.Common.Encryption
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
            return ProtectedData.Unprotect(cipherText, _entropy, _scope);
        }
    }
}
