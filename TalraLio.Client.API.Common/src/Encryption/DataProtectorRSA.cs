/*
 * Encrypts with RSA using the provider's key and PKCS#1 v1.5 padding, so one call takes at most
 * the key size in bytes minus 11, such as 245 bytes for a 2048-bit key.
 */
using System.Security.Cryptography;

namespace TalraLio.Client.API.Common.Encryption
{
    public class DataProtectorRSA : DataProtectorAsymmetric
    {
        public DataProtectorRSA(IKeyProvider keyProvider) : base(new RSACryptoServiceProvider(), keyProvider)
        {
        }

        public override byte[] Encrypt(byte[] plainText)
        {
            return ((RSACryptoServiceProvider)_algorithm).Encrypt(plainText, false);
        }

        public override byte[] Decrypt(byte[] cipherText)
        {
            return ((RSACryptoServiceProvider) _algorithm).Decrypt(cipherText, false);
        }
    }
}
