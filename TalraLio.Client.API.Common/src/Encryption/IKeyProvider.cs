/*
 * Supplies key text, which the asymmetric protectors read as an XML key.
 */
namespace TalraLio.Client.API.Common.Encryption
{
    public interface IKeyProvider
    {
        string GetKey();
    }
}
