/*
 * Abstracts creation of DPAPI protectors so callers can substitute another factory.
 */
using System.Security.Cryptography;
using TalraLio.Devices.Configuration.Encryption;

namespace TalraLio.Devices.Configuration.Encryption
{
    public interface IDataProtectorFactory
    {
        IDataProtector CreateDPAPI(DataProtectionScope scope, byte[] entropy);
    }
}
