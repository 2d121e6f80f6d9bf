/*
 * Validates user-name credentials by resetting the user's failed local login counter to zero and
 * returning whether it is zero; updating and clearing user data do nothing.
 */
using TalraLio.Client.API.Data;
using TalraLio.Client.API.Data.Model;
using TalraLio.Core.Credentials;

namespace TalraLio.Client.API.Credentials
{
    internal class UserNameCredentialsManager : ICredentialsManager
    {
        private readonly ILocalDBManager _localDbManager;

        public UserNameCredentialsManager(ILocalDBManager localDbManager)
        {
            _localDbManager = localDbManager;
        }

        public void UpdateUserData(ICredentials credentials, UserData userData) { }

        public bool Validate(ICredentials credentials, UserData userData)
        {
            var previousFailedLocalLoginAttempts = userData.FailedLocalLoginAttempts;
            userData.FailedLocalLoginAttempts = 0;

            // Writes through the local database manager only when the counter changed, e.g. 3
            // becomes 0 and is saved, while 0 stays 0 and no write happens.
            if (previousFailedLocalLoginAttempts != userData.FailedLocalLoginAttempts)
            {
                _localDbManager.UpdateUserData(userData);
            }

            return userData.FailedLocalLoginAttempts == 0;
        }

        public void ClearUserData(ICredentials credentials, UserData userData) { }
    }
}
