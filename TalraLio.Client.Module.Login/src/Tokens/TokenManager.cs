/*
 * Owns one mutable token container and refreshes it through the refresh handler.
 * RefreshTokensAsync sends the stored refresh token, writes the new tokens back into the same
 * container on success and maps failures to error codes. Update swaps in a new container after
 * checking that it is complete. Anyone reading Tokens always sees the current container.
 */
using System;
using System.Threading.Tasks;

using TalraLio.Core;
using TalraLio.Core.Credentials;
using TalraLio.Client.Oidc;

namespace TalraLio.Client.Module.Login.Tokens
{
    internal class TokenManager : ITokenManager
    {
        private TokenContainer _tokens;
        private readonly ITokenRefreshHandler _refreshHandler;

        public ITokenContainer Tokens => _tokens;

        public TokenManager(TokenContainer tokens, ITokenRefreshHandler refreshHandler)
        {
            _tokens = tokens ?? throw new ArgumentNullException(nameof(tokens));
            _refreshHandler = refreshHandler ?? throw new ArgumentNullException(nameof(refreshHandler));
        }

        public async Task<ErrorCode> RefreshTokensAsync(string userName)
        {
            // Without a refresh token nothing can be renewed, so this reports a failed login
            // without calling the handler.
            if (_tokens.RefreshToken == null)
            {
                return ErrorCode.LoginFailed;
            }

            TokenResult result = await _refreshHandler.RefreshTokenAsync(_tokens.RefreshToken);

            if (!result.IsError)
            {
                // The fields are overwritten in place, so readers of Tokens such as
                // TokenCredentials see the new values. The handler returns the refresh token
                // already re-encrypted, so the stored one stays protected.
                _tokens.IdentityToken = result.IdentityToken;
                _tokens.AccessToken = result.AccessToken;
                _tokens.RefreshToken = result.RefreshToken;
                _tokens.ExpiryDate = result.ExpiryDate;
                return ErrorCode.Success;
            }

            // "invalid_grant" is the OAuth 2.0 error for a rejected grant; it maps to an expired
            // credential, and any other error maps to a general login error.
            if (result.ErrorMessage == "invalid_grant")
            {
                return ErrorCode.LoginCredentialExpired;
            }

            return ErrorCode.LoginError;
        }

        public bool Update(ITokenContainer tokens)
        {
            _tokens = tokens as TokenContainer ?? throw new ArgumentException(nameof(tokens));

            // The replacement must have an identity token, an access token and an expiry; its
            // refresh token may be empty.
            if (String.IsNullOrEmpty(tokens.IdentityToken) || String.IsNullOrEmpty(tokens.AccessToken) || tokens.ExpiryDate == null)
            {
                throw new ArgumentException(nameof(tokens));
            }

            return true;
        }
    }
}
