/*
 * Runs a refresh-token exchange through the OIDC client wrapper. Stored refresh tokens are
 * encrypted, so the token is decrypted just before the call. The new refresh token is encrypted
 * again before the result goes back, so callers can store it as is.
 */
using System.Threading.Tasks;

using TalraLio.Client.Oidc;

namespace TalraLio.Client.Module.Login.Tokens
{
    internal class TokenRefreshHandler : ITokenRefreshHandler
    {
        private readonly ILoginManager _loginManager;
        private readonly IOidcClientWrapper _clientWrapper;
        private readonly ITokenProtector _tokenProtector;

        public TokenRefreshHandler(ILoginManager loginManager, IOidcClientWrapper clientWrapper, ITokenProtector tokenProtector)
        {
            _loginManager = loginManager;
            _clientWrapper = clientWrapper;
            _tokenProtector = tokenProtector;
        }

        public async Task<TokenResult> RefreshTokenAsync(string refreshToken)
        {
            TokenResult result = await _clientWrapper.RefreshTokenAsync(_tokenProtector.Decrypt(refreshToken));

            if (!result.IsError)
            {
                result.RefreshToken = _tokenProtector.Encrypt(result.RefreshToken);
            }
            else if (result.ErrorMessage == "invalid_grant")
            {
                _loginManager.SignOut();
            }
            return result;
        }
    }
}
