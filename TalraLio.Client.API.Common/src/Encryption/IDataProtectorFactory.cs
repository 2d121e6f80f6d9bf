/*
 * Creates data protectors backed by DPAPI for a given scope and entropy.
 */
using System.Security.Cryptography;

namespace TalraLio.Client.API.Common.Encryption
{
    public interface IDataProtectorFactory
    {
        IDataProtector CreateDPAPI(DataProtectionScope scope, byte[] entropy);
    }
}
