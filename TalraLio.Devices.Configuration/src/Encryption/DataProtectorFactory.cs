/*
 * Hands out DPAPI protectors behind the IDataProtector interface, letting callers pick scope and
 * entropy without naming the concrete class.
 */
using System.Security.Cryptography;
using TalraLio.Devices.Configuration.Encryption;

namespace TalraLio.Devices.Configuration.Encryption
{
    public class DataProtectorFactory : IDataProtectorFactory
    {
        public IDataProtector CreateDPAPI(DataProtectionScope scope, byte[] entropy)
        {
            return new DataProtectorDPAPI(scope, entropy);
        }
    }
}
