using System;
using System.IO;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.Common.Configuration;

namespace TalraLio.Client.API.Data
{
    /// <summary>
    /// Each user's local cache lives in its own folder under the client's cache root (the
    /// "CacheLocation" setting, else local application data), named after the user; the cache
    /// database file is in that folder.
    /// </summary>
    internal class UserCachePathManager : FilePathHelper, IUserCachePathManager, IDBPathManager
    {
        private const string DatabaseFileName = "ClientCache.db";
        private string _username;

        public UserCachePathManager(IConfigEditor configEditor) : base(configEditor)
        {
        }

        public void SetUsername(string username)
        {
            if (string.IsNullOrWhiteSpace(username)) throw new ArgumentException("A user name is required.", nameof(username));
            _username = username;
        }

        public string GetRootCacheFolder()
        {
            if (_username == null)
            {
                throw new InvalidOperationException("The user must be set before the cache folder is requested.");
            }

            return AppendIdentifier(GetRootPath(), SanitisePath(_username, Path.GetInvalidFileNameChars()));
        }

        public string GetDataSourcePath() => GetDataSourcePath(true);

        public string GetDataSourcePath(bool createDirectoryIfMissing)
        {
            var folder = GetRootCacheFolder();
            if (createDirectoryIfMissing)
            {
                Directory.CreateDirectory(folder);
            }

            return Path.Combine(folder, DatabaseFileName);
        }

        public bool DoesDataSourceExist() => File.Exists(GetDataSourcePath(false));
    }
}
