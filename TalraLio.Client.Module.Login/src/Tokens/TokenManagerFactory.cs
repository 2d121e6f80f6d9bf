/*
 * Creates a token manager for each container it is given, all sharing the one refresh handler
 * supplied at construction; each manager then owns and updates its container.
 */
using System.Diagnostics.CodeAnalysis;

using TalraLio.Client.Oidc;
using TalraLio.Core.Credentials;

namespace TalraLio.Client.Module.Login.Tokens
{
    [ExcludeFromCodeCoverage]
    internal class TokenManagerFactory : ITokenManagerFactory
    {
        private readonly ITokenRefreshHandler _refreshHandler;

        public TokenManagerFactory(ITokenRefreshHandler refreshHandler)
        {
            _refreshHandler = refreshHandler;
        }

        public ITokenManager Create(TokenContainer tokens)
        {
            return new TokenManager(tokens, _refreshHandler);
        }
    }
}
