/*
 * Declares salted protection of byte buffers, with protection detection and salt extraction.
 */
namespace TalraLio.Audio.Container.Selmeria.Cryptography
{
    internal interface ICryptoProvider
    {
        bool IsProtected(byte[] buffer);
        byte[] Protect(byte[] buffer, byte[] salt = null);
        byte[] GetSalt(byte[] buffer);
    }
}
