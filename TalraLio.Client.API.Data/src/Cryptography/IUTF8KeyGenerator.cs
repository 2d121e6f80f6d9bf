/*
 * Produces key bytes for a requested number of characters.
 */
namespace TalraLio.Client.API.Data.Cryptography
{
    internal interface IUTF8KeyGenerator
    {
        byte[] GetKey(int numberOfCharacters);
    }
}
