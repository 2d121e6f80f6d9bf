/*
 * Accepts any ADCredentials without further checks and throws ArgumentException for every other
 * credentials type; user data is never updated or cleared here.
 */
using TalraLio.Client.API.Data.Model;
using TalraLio.Core.Credentials;
using System;

namespace TalraLio.Client.API.Credentials
{
    public class ADCredentialsManager : ICredentialsManager
    {
        public bool Validate(ICredentials credentials, UserData userData)
        {
            if (!(credentials is ADCredentials))
            {
                throw new ArgumentException(nameof(credentials));
            }

            return true;
        }

        public void UpdateUserData(ICredentials credentials, UserData userData) { }

        public void ClearUserData(ICredentials credentials, UserData userData) { }
    }
}
