/*
 * Runs the OIDC client wrapper against TinyOidcProvider over real HTTP on the loopback address.
 * CreateClient does the set-up every test shares, in the order the wrapper is driven: authority,
 * client id, scopes, Initialise, then the loopback redirect URI. The validation keys are set only
 * when discovery settings were fetched. The login test plays the browser with HttpClient while a
 * LoopbackHttpListener waits for the redirect, then hands the raw redirect URL to
 * ProcessResponseAsync. The remaining tests cover refresh, an error redirect, the logout URL, a
 * listener timeout and an unreachable provider.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using TalraLio.Client.Oidc;
using TalraLio.Client.Oidc.Serialization;
using TalraLio.Core.IdentityProviders;
using Xunit;

namespace TalraLio.Oidc.Tests
{
    /// <summary>
    /// The login job as the login module drives it (LoginWorker.Initialise, then
    /// ExternalLoginViewModel.Logon): discovery, client set-up, authorize URL opened in the system
    /// browser, redirect caught on the loopback listener, response turned into a token result.
    /// A tiny provider on 127.0.0.1 stands in for the identity server.
    /// </summary>
    public class OidcLoginTests
    {
        /// <summary>
        /// With withSettings false, Settings stays null, so SettingsConfigured is false and
        /// SetValidationKeys is skipped.
        /// </summary>
        private static async Task<(OidcClientWrapper wrapper, string redirectUri)> CreateClient(TinyOidcProvider provider, bool withSettings = true)
        {
            var wrapper = new OidcClientWrapper(new JsonSerializer(), new LanguageHelper());
            // Without settings the OIDC client reads the discovery document itself.
            var authority = new OidcIdentityProvider { Url = provider.Authority, Settings = withSettings ? await wrapper.GetOpenIdSettings(provider.Authority) : null };

            wrapper.SetAuthority(authority);
            wrapper.SetClientId(TinyOidcProvider.ClientId);
            wrapper.AddScope(StandardScopes.OpenId);
            wrapper.AddScope(StandardScopes.Profile);
            wrapper.AddScope(StandardScopes.Offline);
            wrapper.AddScope(StandardScopes.OpenId);
            // Initialise follows the authority, client id and scopes, and precedes the redirect
            // URI calls.
            wrapper.Initialise();

            // The redirect URI comes from the wrapper and is set back on it. The same value is
            // returned so the login test's listener binds to it.
            var redirectUri = wrapper.GetLoopbackRedirectUri();
            wrapper.SetRedirectUri(redirectUri);
            if (authority.SettingsConfigured)
            {
                wrapper.SetValidationKeys(authority.Settings.JsonValidationKeys);
            }
            return (wrapper, redirectUri);
        }

        /// <summary>A browser: loads the address and follows redirects; returns the last page's text.</summary>
        private static async Task<string> Browse(string url)
        {
            // AllowAutoRedirect lets one GET follow the authorize redirect to the loopback
            // listener, then the listener's redirect to the provider root, whose body is "signed
            // in".
            using (var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = true }))
            {
                return await client.GetStringAsync(url);
            }
        }

        [Fact]
        public async Task Login_redirect_on_loopback_gives_tokens_and_user()
        {
            using (var provider = new TinyOidcProvider())
            {
                var (wrapper, redirectUri) = await CreateClient(provider);
                // Returns the authorize URL; the state and PKCE verifier it creates are needed
                // again by ProcessResponseAsync, so both calls must use this same wrapper.
                var startUrl = await wrapper.PrepareLoginAsync();

                // SystemBrowser.InvokeAsync's steps, less Process.Start(url) (Mono here runs no URL
                // handler): listen on the loopback redirect, the browser signs in, the redirect's raw
                // URL is the response and the browser goes on to the success page.
                var listener = new LoopbackHttpListener(redirectUri);
                try
                {
                    // The listener starts waiting before the browser request, so the redirect has
                    // somewhere to land. The 30-second limit ends the wait if it never arrives.
                    var contextTask = listener.GetContextAsync(TimeSpan.FromSeconds(30));
                    // Not awaited yet, because this GET only completes after the listener answers
                    // the redirect below.
                    var page = Browse(startUrl);
                    var context = await contextTask;
                    var response = context.Request.RawUrl;
                    // Sending the browser on to the provider root lets Browse finish with the
                    // "signed in" page.
                    context.Response.Redirect(provider.Authority);
                    context.Response.Close();

                    Assert.Equal("signed in", await page);
                    // The authorize endpoint redirected to the listener's root with the fixed code
                    // and the echoed state.
                    Assert.StartsWith("/?code=code-1&state=", response);

                    var tokens = await wrapper.ProcessResponseAsync(response);

                    // ErrorMessage is passed as the assertion's message, so a failure shows the
                    // reason.
                    Assert.False(tokens.IsError, tokens.ErrorMessage);
                    // The spaces between scopes are percent-encoded as %20 in the query.
                    Assert.Contains("scope=openid%20profile%20offline_access", provider.LastAuthorizeQuery);
                    Assert.Contains("ui_locales=", provider.LastAuthorizeQuery);
                    Assert.Equal("refresh-1", tokens.RefreshToken);
                    Assert.NotNull(tokens.IdentityToken);
                    // expires_in is 3600 s, so the expiry lands about an hour out. The 58 to 61
                    // minute window leaves room for time spent during the test.
                    Assert.InRange(tokens.ExpiryDate.Value.ToUniversalTime(), DateTime.UtcNow.AddMinutes(58), DateTime.UtcNow.AddMinutes(61));
                    // User from the identity token; role/principal copied from the access token, one tid only.
                    Assert.Equal("alice", tokens.User.Identity.Name);
                    Assert.True(tokens.User.IsInRole("Admin"));
                    Assert.True(tokens.User.IsInRole("Typist"));
                    Assert.Equal("alice@site", tokens.User.FindFirst("principal").Value);
                    // The access token carries tid tenant-a and tenant-b, and only tenant-a
                    // reaches the user.
                    Assert.Equal(new[] { "tenant-a" }, tokens.User.FindAll("tid").Select(c => c.Value));
                }
                finally
                {
                    listener.Stop();
                }
            }
        }

        [Fact]
        public async Task Refresh_gives_new_tokens_without_user_and_a_rejected_token_is_an_error()
        {
            using (var provider = new TinyOidcProvider())
            {
                var (wrapper, _) = await CreateClient(provider, withSettings: false);

                // refresh-1 is the only refresh token the provider accepts. It answers with
                // refresh-2 and no id_token, so no user is built.
                var refreshed = await wrapper.RefreshTokenAsync("refresh-1");
                Assert.False(refreshed.IsError, refreshed.ErrorMessage);
                Assert.Equal("refresh-2", refreshed.RefreshToken);
                Assert.Null(refreshed.User);

                // Any other refresh token gets a 400 with error invalid_grant, which the wrapper
                // returns as ErrorMessage.
                var rejected = await wrapper.RefreshTokenAsync("stale");
                Assert.True(rejected.IsError);
                Assert.Equal("invalid_grant", rejected.ErrorMessage);
            }
        }

        [Fact]
        public async Task Error_redirect_gives_error_result()
        {
            using (var provider = new TinyOidcProvider())
            {
                var (wrapper, _) = await CreateClient(provider);
                await wrapper.PrepareLoginAsync();

                // The error is already in the redirect query, so it is reported without a call to
                // the token endpoint.
                var tokens = await wrapper.ProcessResponseAsync("/?error=access_denied");

                Assert.True(tokens.IsError);
                Assert.Equal("access_denied", tokens.ErrorMessage);
                Assert.Null(tokens.AccessToken);
                Assert.Empty(provider.GrantTypes); // no code was redeemed
            }
        }

        [Fact]
        public async Task Logout_url_carries_id_token_hint_and_post_logout_redirect()
        {
            using (var provider = new TinyOidcProvider())
            {
                var (wrapper, _) = await CreateClient(provider);

                // Builds the end-session URL from the id token hint and the address to return to;
                // the endsession path comes from discovery.
                var url = await wrapper.PrepareLogoutAsync("id-token-1", provider.Authority);

                Assert.StartsWith(provider.Authority + "/endsession?", url);
                Assert.Contains("id_token_hint=id-token-1", url);
                // The post-logout address sits in a query string, so it is compared in escaped
                // form.
                Assert.Contains("post_logout_redirect_uri=" + Uri.EscapeDataString(provider.Authority), url);
            }
        }

        [Fact]
        public async Task Loopback_listener_without_redirect_times_out()
        {
            // No request is ever sent to this address, so the wait can only end by timing out.
            var listener = new LoopbackHttpListener("http://127.0.0.1:" + TinyOidcProvider.FreePort());
            try
            {
                // SystemBrowser turns this cancellation into BrowserResultType.Timeout.
                await Assert.ThrowsAsync<TaskCanceledException>(() => listener.GetContextAsync(TimeSpan.FromMilliseconds(200)));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public async Task Unreachable_identity_provider_is_service_unavailable()
        {
            var wrapper = new OidcClientWrapper(new JsonSerializer(), new LanguageHelper());

            // FreePort returns a port that was just released, so nothing answers there and
            // discovery fails with ServiceUnavailableException.
            await Assert.ThrowsAsync<ServiceUnavailableException>(() =>
                wrapper.GetOpenIdSettings("http://127.0.0.1:" + TinyOidcProvider.FreePort()));
        }
    }
}
