/*
 * Saves a key's bytes to a path and loads them back.
 */
namespace TalraLio.Client.API.Data.Cryptography
{
    internal interface IDatabaseKeySerialiser
    {
        void Save(string keyPath, byte[] key);
        byte[] Load(string keyPath);
    }
}
