using System.Security.Cryptography;

namespace TalraLio.Audio.Container.Selmeria.Components
{
    /// <summary>
    /// Cryptographically strong random bytes for nonces and salts.
    /// </summary>
    internal static class RandomGenerator
    {
        public static void Fill(byte[] buffer)
        {
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(buffer);
            }
        }
    }
}
