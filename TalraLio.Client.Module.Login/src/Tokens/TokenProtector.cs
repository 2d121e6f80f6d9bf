/*
 * Encrypts and decrypts token strings with Windows DPAPI in current-user scope, so a protected
 * value can only be unprotected under the same Windows account. The bytes of a fixed GUID serve as
 * extra entropy, and decryption needs that same entropy.
 */
using System;
using System.Security.Cryptography;

using TalraLio.Client.API.Common.Encryption;

namespace TalraLio.Client.Module.Login.Tokens
{
    internal class TokenProtector : ITokenProtector
    {
        private static readonly Guid Entropy = new Guid("D4462362-0B5C-4589-969E-0BECA47FF6B8");

        private readonly IDataProtector _dataProtector;

        public TokenProtector(IDataProtectorFactory dataProtectorFactory)
        {
            _dataProtector = dataProtectorFactory.CreateDPAPI(DataProtectionScope.CurrentUser, Entropy.ToByteArray());
        }

        public string Encrypt(string token)
        {
            return _dataProtector.Encrypt(token);
        }

        public string Decrypt(string token)
        {
            return _dataProtector.Decrypt(token);
        }
    }
}
