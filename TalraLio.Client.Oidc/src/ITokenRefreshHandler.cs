/*
 * Exchanges a refresh token for a new TokenResult asynchronously.
 */
using System.Threading.Tasks;

namespace TalraLio.Client.Oidc
{
    public interface ITokenRefreshHandler
    {
        Task<TokenResult> RefreshTokenAsync(string refreshToken);
    }
}
