/*
 * Wraps one RSACryptoServiceProvider: FromXmlString loads key parameters into it, and Encrypt uses
 * whatever key it holds, so loading must happen first.
 */
namespace TalraLio.Client.Logging.Encryption
{
    using System.Security.Cryptography;

    internal class RsaDataProtector : IRsaDataProtector
    {
        private readonly RSACryptoServiceProvider _cryptoServiceProvider = new RSACryptoServiceProvider();

        public void FromXmlString(string xmlString)
        {
            _cryptoServiceProvider.FromXmlString(xmlString);
        }

        /// <summary>
        /// With foaep true the provider uses OAEP padding; with false it uses PKCS#1 v1.5 padding.
        /// </summary>
        public byte[] Encrypt(byte[] data, bool foaep)
        {
            return _cryptoServiceProvider.Encrypt(data, foaep);
        }
    }
}
