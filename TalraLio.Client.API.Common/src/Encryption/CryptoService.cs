/*
 * Lists the symmetric algorithm families that crypto settings can name.
 */
namespace TalraLio.Client.API.Common.Encryption
{
    public enum CryptoService
    {
        Rijndael
    }
}
