/*
 * Checks credentials against stored user data and updates or clears that data;
 * ICredentialsManagerFactory creates one from a credentials object.
 */
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Model;
using TalraLio.Core.Credentials;

namespace TalraLio.Client.API.Credentials
{
    public interface ICredentialsManager
    {
        bool Validate(ICredentials credentials, UserData userData);
        void UpdateUserData(ICredentials credentials, UserData userData);
        void ClearUserData(ICredentials credentials, UserData userData);
    }
}
