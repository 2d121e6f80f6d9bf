using System.Threading.Tasks;
using TalraLio.Client.Oidc;
using TalraLio.Core.Credentials;

namespace TalraLio.Client.Module.Login.Credentials
{
    /// <summary>
    /// Creates token credentials from sign-in results and returns those of the previous logon.
    /// </summary>
    internal interface ICredentialsManager
    {
        string CookieUrl { get; }

        ITokenCredentials Create(TokenResult result);

        ITokenCredentials Create(string userName, string refreshToken);

        Task<ITokenCredentials> GetCredentialsAsync();
    }
}
