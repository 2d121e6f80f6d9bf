/*
 * Turns crypto settings into transforms that encrypt or decrypt stream data.
 */
using System.Security.Cryptography;

namespace TalraLio.Client.API.Common.Encryption
{
    public interface ICryptoProvider
    {
        ICryptoTransform GetEncryptor(ICryptoSettings settings);
        ICryptoTransform GetDecryptor(ICryptoSettings settings);
    }
}
