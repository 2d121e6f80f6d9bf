/*
 * Declares symmetric encryption that exposes the key and IV belonging to its output.
 */
namespace TalraLio.Client.Logging.Encryption
{
    internal interface IAesDataProtector
    {
        byte[] Key { get; }

        byte[] IV { get; }

        byte[] Encrypt(byte[] plainText);
    }
}
