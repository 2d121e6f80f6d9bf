/*
 * Creates DPAPI-backed protectors for a given scope and entropy; the class is kept out of code
 * coverage.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;

namespace TalraLio.Client.API.Common.Encryption
{
    [ExcludeFromCodeCoverage]
    public class DataProtectorFactory : IDataProtectorFactory
    {
        public IDataProtector CreateDPAPI(DataProtectionScope scope, byte[] entropy)
        {
            return new DataProtectorDPAPI(scope, entropy);
        }
    }
}
