/*
 * Builds token credentials either from a completed OIDC token result or from a saved user name and
 * refresh token. Both paths put the tokens into a TokenContainer and pass it to the token manager
 * factory. The resulting manager is then wrapped, together with the user, in TokenCredentials. The
 * container's refresh token is kept in protected form: the first path encrypts it here, while the
 * second stores it exactly as given.
 */
using System;

using TalraLio.Client.Oidc;
using TalraLio.Core.Credentials;
using TalraLio.Client.Module.Login.Tokens;

namespace TalraLio.Client.Module.Login.Credentials
{
    internal class CredentialsFactory : ICredentialsFactory
    {
        private readonly ITokenManagerFactory _tokenManagerFactory;
        private readonly ITokenProtector _tokenProtector;

        public CredentialsFactory(ITokenManagerFactory tokenManagerFactory, ITokenProtector tokenProtector)
        {
            _tokenManagerFactory = tokenManagerFactory ?? throw new ArgumentNullException(nameof(tokenManagerFactory));
            _tokenProtector = tokenProtector ?? throw new ArgumentNullException(nameof(tokenProtector));
        }

        public ITokenCredentials Create(TokenResult result)
        {
            // An error result has no usable tokens, so it is rejected before any container is
            // built.
            if (result.IsError)
            {
                throw new ArgumentException(nameof(result));
            }

            TokenContainer container = new TokenContainer
            {
                IdentityToken = result.IdentityToken,
                AccessToken = result.AccessToken,
                RefreshToken = _tokenProtector.Encrypt(result.RefreshToken),
                ExpiryDate = result.ExpiryDate
            };

            ITokenManager tokenManager = _tokenManagerFactory.Create(container);

            return new TokenCredentials(result.User, tokenManager);
        }

        public ITokenCredentials Create(string userName, string refreshToken)
        {
            if (userName == null)
            {
                throw new ArgumentNullException(nameof(userName));
            }

            // Only the refresh token is set, so the identity token, access token and expiry stay
            // empty until the manager refreshes. The token is not encrypted here, so callers must
            // pass it already in protected form, which the refresh handler later decrypts.
            TokenContainer container = new TokenContainer
            {
                RefreshToken = refreshToken
            };

            ITokenManager tokenManager = _tokenManagerFactory.Create(container);

            return new TokenCredentials(userName, tokenManager);
        }
    }
}
