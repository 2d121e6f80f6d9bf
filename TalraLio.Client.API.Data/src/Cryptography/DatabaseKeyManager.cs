using System;
using System.IO;
using System.Security.Cryptography;

namespace TalraLio.Client.API.Data.Cryptography
{
    /// <summary>
    /// The key of a user's cache database: a random 256-bit key kept beside the database, protected
    /// for the current Windows (or Mono) user; a new key is made when none is stored or when asked
    /// to replace it (a new database).
    /// </summary>
    internal class DatabaseKeyManager : IDatabaseKeyManager
    {
        private const string KeyFileName = "ClientCache.key";
        // The first connections of a new cache ask at once (the session and the replication): one key is made.
        private static readonly object Gate = new object();
        private readonly IUserCachePathManager _userCachePathManager;

        public DatabaseKeyManager(IUserCachePathManager userCachePathManager)
        {
            _userCachePathManager = userCachePathManager ?? throw new ArgumentNullException(nameof(userCachePathManager));
        }

        public string GetKey(bool replaceIfExists)
        {
            lock (Gate)
            {
                var folder = _userCachePathManager.GetRootCacheFolder();
                Directory.CreateDirectory(folder);
                var keyFile = Path.Combine(folder, KeyFileName);

                if (!replaceIfExists && File.Exists(keyFile))
                {
                    var stored = ProtectedData.Unprotect(File.ReadAllBytes(keyFile), null, DataProtectionScope.CurrentUser);
                    return Convert.ToBase64String(stored);
                }

                var key = new byte[32];
                using (var random = RandomNumberGenerator.Create())
                {
                    random.GetBytes(key);
                }

                File.WriteAllBytes(keyFile, ProtectedData.Protect(key, null, DataProtectionScope.CurrentUser));
                return Convert.ToBase64String(key);
            }
        }
    }
}
