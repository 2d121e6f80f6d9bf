/*
 * Creates credentials and restores the last signed-in user. The Create overloads pass straight
 * through to the credentials factory. GetCredentialsAsync runs the lookup on a thread-pool task:
 * it reads the last logged-in user name from the user service and pairs it with a stored refresh
 * token. The cookie constants and CookieUrl join a fixed base address and the application name.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Oidc;
using TalraLio.Core.Credentials;
using System;
using System.Threading.Tasks;


namespace TalraLio.Client.Module.Login.Credentials
{
    internal class CredentialsManager : ICredentialsManager
    {
        #region Constants

        public const string CookieName = "TalraLio";
        public const int CookieExpirationDays = 30;

        #endregion

        private readonly IClientApplication _clientApplication;
        private readonly ICredentialsFactory _credentialsFactory;
        private readonly ISession _session;

        public CredentialsManager(IClientApplication clientApplication, ICredentialsFactory credentialsFactory, ISession session)
        {
            _clientApplication = clientApplication;
            _credentialsFactory = credentialsFactory;
            _session = session;
        }

        /// <summary>
        /// The result is the fixed base address, a slash, then the application name; for
        /// application "Desk" it ends in "/Desk".
        /// </summary>
        public string CookieUrl => String.Format("{0}/{1}", "https://native.desktop.vendor.example", _clientApplication.Application);

        public ITokenCredentials Create(TokenResult result)
        {
            return _credentialsFactory.Create(result);
        }

        public ITokenCredentials Create(string userName, string refreshToken)
        {
            return _credentialsFactory.Create(userName, refreshToken);
        }

        public async Task<ITokenCredentials> GetCredentialsAsync()
        {
            // Task.Run moves the user-service call off the caller's thread, and the awaited result
            // is returned unchanged.
            return await Task.Run(() =>
            {
                return GetCredentials();
            });
        }


        private ITokenCredentials GetCredentials()
        {
            var userconfig = _session.GetService<IUserService>().GetUserConfigSettings();
            var userName = userconfig.LastLoggedInUsername;
            // With no remembered user there is nothing to restore, so the caller gets null instead
            // of credentials.
            if (String.IsNullOrEmpty(userName))
            {
                return null;
            }

            var encryptedToken = GetRefreshToken();

            
            // This goes through this class's Create to the factory overload that rejects a null
            // user name; the check above has already ruled that out.
            return Create(userName, encryptedToken);           
        }

        private string GetRefreshToken()
        {
            return null;
        }
    }
}
