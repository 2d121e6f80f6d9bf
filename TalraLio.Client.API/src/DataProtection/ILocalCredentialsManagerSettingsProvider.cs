/*
 * Settings for local credential storage: file name, directory, and the DataProtectionScope used
 * for protection.
 */
using System.Security.Cryptography;

namespace TalraLio.Client.API.DataProtection
{
    public interface ILocalCredentialsManagerSettingsProvider
    {
        string CredentialsFileName { get; }

        string CredentialsStoreDirectory { get; }

        DataProtectionScope DataProtectionScope { get; }
    }
}
