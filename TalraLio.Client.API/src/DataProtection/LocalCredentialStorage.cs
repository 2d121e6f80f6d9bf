#region Imports

using System.IO;
using System.Security.Cryptography;

using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Common.Wrappers;

#endregion

namespace TalraLio.Client.API.DataProtection
{
    /// <summary>
    /// Manages the locally stored user credentials file.
    /// </summary>
    public class LocalCredentialStorage : ILocalCredentialStorage
    {
        private readonly IFileAccessor _fileAccessor;

        private readonly ILocalCredentialsManagerSettingsProvider _settings;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalCredentialStorage"/> class.
        /// </summary>
        /// <param name="fileAccessor">The file Accessor.</param>
        /// <param name="settings">The Settings.</param>
        public LocalCredentialStorage(IFileAccessor fileAccessor, ILocalCredentialsManagerSettingsProvider settings)
        {
            this._fileAccessor = fileAccessor;
            this._settings = settings;
        }

        #region ILocalCredentialStorage Members

        /// <summary>
        /// Removes the stored credentials file. The path is built the same way as for storage, so
        /// directory and file name must stay consistent.
        /// </summary>
        public void DeleteStoredUserCredentials()
        {
            var filePath = Path.Combine(_settings.CredentialsStoreDirectory, _settings.CredentialsFileName);
            // The existence check means a missing file is a no-op and raises no error.
            if (_fileAccessor.Exists(filePath))
            {
                _fileAccessor.Delete(filePath);
            }
        }
        #endregion
    }
}
