/*
 * Creates a credentials manager for the given credentials.
 */
using TalraLio.Core.Credentials;

namespace TalraLio.Client.API.Credentials
{
    public interface ICredentialsManagerFactory
    {
        ICredentialsManager Create(ICredentials credentials);
    }
}
