/*
 * Builds encryptors and decryptors for the key and IV held in crypto settings. Each call creates a
 * fresh Rijndael instance, so no algorithm state is shared between the transforms it returns.
 */
using System.Security.Cryptography;

namespace TalraLio.Client.API.Common.Encryption
{
    public class CryptoProvider : ICryptoProvider
    {
        public ICryptoTransform GetEncryptor(ICryptoSettings settings)
        {
            var cryptoService = GetCryptoService(settings.CryptoService);
            // The IV must be 16 bytes to match the 128-bit block size set below, and the length of
            // KeyBytes sets the key size.
            return cryptoService.CreateEncryptor(settings.KeyBytes, settings.IVBytes);
        }

        public ICryptoTransform GetDecryptor(ICryptoSettings settings)
        {
            var cryptoService = GetCryptoService(settings.CryptoService);
            return cryptoService.CreateDecryptor(settings.KeyBytes, settings.IVBytes);
        }

        private SymmetricAlgorithm GetCryptoService(CryptoService service)
        {
            // All supported crypto services are currently Rijndael-based
            return new RijndaelManaged
            {
                Mode = CipherMode.CBC,
                BlockSize = 128,
                Padding = PaddingMode.ISO10126
            };
        }
    }
}
