/*
 * Builds a per-user data path: it takes the root path from the base helper, passes the user id
 * through SanitisePath with the platform's invalid file-name characters, and appends the result,
 * treating a null user id as empty.
 */
using System.IO;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.Common.Configuration;

namespace TalraLio.Client.API.Data.Configuration
{
    internal class DataPathHelper : FilePathHelper, IDataPathHelper
    {
        public DataPathHelper(IConfigEditor configEditor) : base(configEditor)
        {
        }

        public string GetRootDataPath(string userId)
        {
            var userIdParam = userId ?? string.Empty;

            var path = GetRootPath();

            var sanitisedPath = SanitisePath(userIdParam, Path.GetInvalidFileNameChars());

            path = AppendIdentifier(path, sanitisedPath);

            return path;
        }
    }
}
