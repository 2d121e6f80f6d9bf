/*
 * Declares string encryption and decryption, each with an optional entropy string that defaults to
 * DataProtector's constant.
 */
namespace TalraLio.Client.Common.Configuration
{
    public interface IDataEncrypt
    {
        string Encrypt(string value, string entropyStr = DataProtector.DefaultEntropyString);
        string Decrypt(string value, string entropyStr = DataProtector.DefaultEntropyString);
    }
}
