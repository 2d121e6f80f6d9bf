using System.Security.Cryptography;
using TalraLio.Client.API.Common.Utility;

namespace TalraLio.Client.API.DataProtection
{
    /// <summary>
    /// Provides settings for the LocalCredentialStorage.
    /// </summary>
    internal class LocalCredentialsManagerSettingsProvider : ILocalCredentialsManagerSettingsProvider
    {
        private readonly IPathHelper _pathHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalCredentialsManagerSettingsProvider" /> class.
        /// </summary>
        /// <param name="pathHelper">
        /// The path helper.
        /// </param>
        public LocalCredentialsManagerSettingsProvider(IPathHelper pathHelper)
        {
            _pathHelper = pathHelper;
        }

        /// <summary>
        /// Gets the credentials file name.
        /// </summary>
        public string CredentialsFileName
        {
            // File name only, with no extension. It is joined with CredentialsStoreDirectory to
            // form the full path.
            get { return "clientcredentials"; }
        }

        /// <summary>
        /// Gets the credentials store directory.
        /// </summary>
        public string CredentialsStoreDirectory
        {
            // Resolved on every read, so it follows whatever root path the helper returns at the
            // time.
            get { return this._pathHelper.GetRootPath(); }
        }

        /// <summary>
        /// Gets the DataProtectionScope used by LocalCredentialStorage when encrypting or decrypting data.
        /// </summary>
        public DataProtectionScope DataProtectionScope
        {
            // With CurrentUser scope, data protected by one Windows user cannot be unprotected by
            // another user on the same machine.
            get { return DataProtectionScope.CurrentUser; }
        }
    }
}
