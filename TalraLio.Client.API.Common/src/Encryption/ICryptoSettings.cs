/*
 * Describes the algorithm, key and IV used to build crypto transforms.
 */
namespace TalraLio.Client.API.Common.Encryption
{
    public interface ICryptoSettings
    {
        CryptoService CryptoService { get; set; }
        byte[] KeyBytes { get; set; }
        byte[] IVBytes { get; set; }
    }
}
