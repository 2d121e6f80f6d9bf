/*
 * Contract for configuring and driving an OpenID Connect login client: setters and AddScope
 * collect configuration, Initialise builds the client, PrepareLoginAsync yields the URL to open,
 * and ProcessResponseAsync turns the redirect back into tokens, with refresh, logout, discovery
 * and loopback-URI helpers alongside.
 */
using TalraLio.Core;
using TalraLio.Core.IdentityProviders;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalraLio.Client.Oidc
{
    public interface IOidcClientWrapper
    {
        void SetAuthority(OidcIdentityProvider authority);
        void SetClientId(string clientid);
        void SetRedirectUri(string redirectUri);
        void SetValidationKeys(IEnumerable<string> keys);
        void SetIdentityProvider(string idp);
        void SetLoginHint(string userName);

        void AddScope(string scope);
        void Initialise();

        bool IsInitialised { get; }

        Task<string> PrepareLoginAsync();
        Task<TokenResult> ProcessResponseAsync(string url);

        Task<TokenResult> RefreshTokenAsync(string refreshToken);

        Task<OpenIdSettings> GetOpenIdSettings(string url);

        Task<string> PrepareLogoutAsync(string idToken = null, string postLogoutRedirectUri = null);
        
        string GetLoopbackRedirectUri();
    }
}
