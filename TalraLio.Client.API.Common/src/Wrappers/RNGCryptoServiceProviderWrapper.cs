/*
 * Fills caller buffers with cryptographically strong random bytes, using one provider instance
 * created per wrapper.
 */
using System.Security.Cryptography;

namespace TalraLio.Client.API.Common.Wrappers;

public class RNGCryptoServiceProviderWrapper : IRandomNumberGenerator
{
    private readonly RNGCryptoServiceProvider _rngCryptoServiceProvider;

    public RNGCryptoServiceProviderWrapper()
    {
        _rngCryptoServiceProvider = new RNGCryptoServiceProvider();
    }

    public void GetBytes(byte[] data)
    {
        _rngCryptoServiceProvider.GetBytes(data);
    }

    /// <summary>
    /// Fills the whole buffer with random bytes, none of which is zero.
    /// </summary>
    public void GetNonZeroBytes(byte[] data)
    {
        _rngCryptoServiceProvider.GetNonZeroBytes(data);
    }
}
