/*
 * Returns the database key as text; DbConnectionProvider uses it as the connection password.
 */
namespace TalraLio.Client.API.Data.Cryptography
{
    internal interface IDatabaseKeyManager
    {
        string GetKey(bool replaceIfExists);
    }
}
