/*
 * Supplies System.Net NetworkCredential objects rather than ICredentials.
 */
using System.Net;

namespace TalraLio.Core.Credentials
{
    public interface INetworkCredentialsProvider
    {
        NetworkCredential GetCredentials();
    }
}
