/*
 * Deletes the user credentials stored on this machine.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.DataProtection
{
    public interface ILocalCredentialStorage
    {
        void DeleteStoredUserCredentials();
    }
}
