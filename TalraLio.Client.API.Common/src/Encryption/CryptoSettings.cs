/*
 * Holds the algorithm choice, key and IV that CryptoProvider turns into transforms.
 */
namespace TalraLio.Client.API.Common.Encryption
{
    public class CryptoSettings : ICryptoSettings
    {
        public CryptoService CryptoService { get; set; }
        public byte[] KeyBytes { get; set; }
        public byte[] IVBytes { get; set; }
    }
}
