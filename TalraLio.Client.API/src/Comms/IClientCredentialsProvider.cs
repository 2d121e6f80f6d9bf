/*
 * Adds a way to supply credentials to a core credentials provider.
 */
using TalraLio.Core.Credentials;

namespace TalraLio.Client.API.Comms
{
    public interface IClientCredentialsProvider : ICredentialsProvider
    {
        void SetCredentials(ICredentials credentials);
    }
}
