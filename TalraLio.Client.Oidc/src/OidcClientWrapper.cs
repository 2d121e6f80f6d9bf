/*
 * Wraps an IdentityModel OidcClient behind configuration setters and a fixed call order. Setters
 * and AddScope fill shared options, Initialise builds the client once from them, PrepareLoginAsync
 * keeps the authorize state that ProcessResponseAsync later needs, and RefreshTokenAsync and
 * PrepareLogoutAsync reuse the same client. Before each login, the current UI culture, identity
 * provider and login hint become extra authorize parameters. GetOpenIdSettings fetches a discovery
 * document on its own HttpClient and serializes the keys into the string form that
 * SetValidationKeys reads back.
 */
using TalraLio.Client.Oidc.Serialization;
using TalraLio.Core;
using TalraLio.Core.IdentityProviders;
using IdentityModel.Client;
using IdentityModel.Jwk;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Results;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using TalraLio.Client.Oidc;

namespace TalraLio.Client.Oidc
{
    [ExcludeFromCodeCoverage]
    public class OidcClientWrapper : IOidcClientWrapper, ITokenRefreshHandler
    {
        private readonly ILanguageHelper _languageHelper;
        private readonly IJsonSerializer _serializer;

        /// <summary>
        /// Setters write into this one object, which Initialise passes to the OidcClient.
        /// </summary>
        private readonly OidcClientOptions _options;
        /// <summary>
        /// Reused across logins; SetExtraParameters overwrites or removes each key so values from
        /// an earlier login don't linger.
        /// </summary>
        private readonly Dictionary<string, string> _extraParameters;
        private readonly List<string> _scopes;

        private readonly System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler _securityTokenHandler;

        private OidcClient _client;

        private string _identityProvider;
        private string _loginHint;

        public bool IsInitialised { get;  private set; }
        /// <summary>
        /// Set by PrepareLoginAsync and consumed by ProcessResponseAsync; a response must be
        /// processed against the state of the login that produced it.
        /// </summary>
        private AuthorizeState _state;

        public OidcClientWrapper(IJsonSerializer serializer, ILanguageHelper languageHelper)
        {
            _serializer = serializer;
            _languageHelper = languageHelper;

            // With LoadProfile off, the user info endpoint isn't queried; missing claims are
            // instead copied from the access token in ProcessResponseAsync.
            _options = new OidcClientOptions
            {
                LoadProfile = false, //custom handling on load useriinfo
                RefreshDiscoveryDocumentForLogin = false,
            };

            _extraParameters = new Dictionary<string, string>();
            _scopes = new List<string>();

            _securityTokenHandler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();
        }

        /// <summary>
        /// Ignores duplicates and keeps first-added order; only scopes added before Initialise
        /// reach the client, since the scope string is built there.
        /// </summary>
        public void AddScope(string scope)
        {
            if (!_scopes.Contains(scope))
            {
                _scopes.Add(scope);
            }
        }

        /// <summary>
        /// The URL is lowercased before use. When settings are preconfigured, endpoints are
        /// supplied directly as ProviderInformation, which SetValidationKeys also needs before it
        /// will attach keys.
        /// </summary>
        public void SetAuthority(OidcIdentityProvider authority)
        {
            _options.Authority = authority.Url.ToLower();

            if (authority.SettingsConfigured)
            {
                var openidSettings = authority.Settings;

                _options.ProviderInformation = new ProviderInformation
                {
                    IssuerName = openidSettings.Issuer,
                    TokenEndpoint = openidSettings.TokenEndpoint,
                    AuthorizeEndpoint = openidSettings.AuthorizeEndpoint,
                    EndSessionEndpoint = openidSettings.EndSessionEndpoint,
                    UserInfoEndpoint = openidSettings.UserInfoEndpoint
                };
            }
        }

        public void SetClientId(string clientid)
        {
            _options.ClientId = clientid;
        }

        public void SetRedirectUri(string redirectUri)
        {
            _options.RedirectUri = redirectUri;
        }

        public void SetIdentityProvider(string idp)
        {
            _identityProvider = idp;
        }

        public void SetLoginHint(string hint)
        {
            _loginHint = hint;
        }

        /// <summary>
        /// Callable once; a second call throws. Each scope is followed by a space, so openid and
        /// profile give "openid profile ".
        /// </summary>
        public void Initialise()
        {
            if (_client != null)
            {
                throw new InvalidOperationException("The client has already been initialised");
            }

            var scopeList = new StringBuilder();

            _scopes.ForEach(scope => { scopeList.AppendFormat(scope + " "); });

            _options.Scope = scopeList.ToString();

            _client = new OidcClient(_options);

            IsInitialised = true;
        }

        /// <summary>
        /// Rebuilds the extra parameters on every call so the current culture, provider and hint
        /// apply, and stores the returned state for the response step.
        /// </summary>
        public async Task<string> PrepareLoginAsync()
        {
            if (_client == null)
            {
                throw new InvalidOperationException("The client has not been initialised");
            }

            SetExtraParameters();

            var result = await _client.PrepareLoginAsync(_extraParameters);

            _state = result;

            return _state.StartUrl;
        }

        public async Task<TokenResult> ProcessResponseAsync(string url)
        {
            // Uses _state from the last PrepareLoginAsync, so this must follow it with the
            // redirect URL of that same login.
            var result = await _client.ProcessResponseAsync(url, _state);

            var user = result.User;

            var claims = user?.Claims.ToList() ?? new List<Claim>();

            var updateUser = false;

            // Only a successful response with an access token is enriched; claim types already
            // present from the identity token are left untouched.
            if (!result.IsError)
            {
                if (result.AccessToken != null)
                {             
                    AddMissingClaims("role");
                    AddMissingClaims("principal");
                    // At most one tid claim is copied; if the access token carries two tid
                    // entries, only the first is added.
                    AddMissingClaims("tid", 1);
                }
            }

            // Claims were added, so the principal is rebuilt with "name" and "role" as its name
            // and role claim types, which IsInRole then matches against.
            if (updateUser)
            {

                user = new ClaimsPrincipal(new ClaimsIdentity(
                    claims,
                    user.Identity.AuthenticationType,
                    "name",
                    "role"));


            }

            // Local function sharing claims, result and updateUser; it decodes the access token
            // with ReadJwtToken and adds up to take matching claims, but only when no claim of
            // that type exists yet.
            void AddMissingClaims(string claimType, int take = int.MaxValue)
            {


                if (claims.Exists(t => t.Type == claimType)) return;

                var jwt =  _securityTokenHandler.ReadJwtToken(result.AccessToken);

                var update = jwt.Claims.Where(t => t.Type == claimType).Take(take).ToList();

                if (update.Any())
                {
                    claims.AddRange(update);
                    updateUser = true;
                }
            }


            return new TokenResult
            {
                IsError = result.IsError,
                ErrorMessage = result.Error,
                User = user,
                IdentityToken = result.IdentityToken,
                AccessToken = result.AccessToken,
                RefreshToken = result.RefreshToken,
                ExpiryDate = result.AccessTokenExpiration
            };
        }

        /// <summary>
        /// Maps the refresh response field by field; User is left null.
        /// </summary>
        public async Task<TokenResult> RefreshTokenAsync(string refreshToken)
        {
            var result = await _client.RefreshTokenAsync(refreshToken);

            return new TokenResult
            {
                IsError = result.IsError,
                ErrorMessage = result.Error,

                IdentityToken = result.IdentityToken,
                AccessToken = result.AccessToken,
                RefreshToken = result.RefreshToken,
                ExpiryDate = result.AccessTokenExpiration
            };
        }

        /// <summary>
        /// Fetches the discovery document at the given address with issuer-name validation turned
        /// off. Fetch exceptions and error responses both surface as ServiceUnavailableException
        /// carrying only the message.
        /// </summary>
        public async Task<OpenIdSettings> GetOpenIdSettings(string url)
        {
            using (var client = new HttpClient())
            {
                DiscoveryDocumentResponse disco = null;

                // discover endpoints from metadata
                try
                {
                    disco = await client.GetDiscoveryDocumentAsync(new DiscoveryDocumentRequest
                    {
                        Policy =
                            new DiscoveryPolicy
                            {
                                ValidateIssuerName = false
                            },
                        Address = url
                    });
                }

                catch (Exception ex)
                {
                    throw new ServiceUnavailableException(ex.Message);
                }

                // did we get a document
                if (disco.IsError)
                {
                    throw new ServiceUnavailableException(disco.Error);
                }

                var settings = new OpenIdSettings
                {
                    Issuer = disco.Issuer,
                    TokenEndpoint = disco.TokenEndpoint,
                    AuthorizeEndpoint = disco.AuthorizeEndpoint,
                    EndSessionEndpoint = disco.EndSessionEndpoint,
                    UserInfoEndpoint = disco.UserInfoEndpoint,
                    TokenEndPointAuthenticationMethods = disco.TokenEndpointAuthenticationMethodsSupported
                };

                if (disco.KeySet != null)
                {
                    // Each key is stored as its own JSON string, the form SetValidationKeys turns
                    // back into JsonWebKey objects.
                    foreach (var key in disco.KeySet.Keys)
                    {
                        settings.JsonValidationKeys.Add(_serializer.Serialize(key));
                    }
                }

                return settings;
            }
        }

        /// <summary>
        /// ui_locales always comes from the current UI culture via the language helper; acr_values
        /// becomes, for example, "idp:corp" for provider corp. An empty provider or hint removes
        /// its key.
        /// </summary>
        private void SetExtraParameters()
        {
            var language = _languageHelper.GetBestMatch(System.Globalization.CultureInfo.CurrentUICulture.LCID);
            _extraParameters["ui_locales"] = language.Code;


            if (!string.IsNullOrEmpty(_identityProvider))
            {
                _extraParameters["acr_values"] = "idp:" + _identityProvider;
            }
            else
            {
                _extraParameters.Remove("acr_values");
            }

            if (!string.IsNullOrEmpty(_loginHint))
            {
                _extraParameters["login_hint"] = _loginHint;
            }
            else
            {
                _extraParameters.Remove("login_hint");
            }


        }



        public string GetLoopbackRedirectUri()
        {
            return $"http://127.0.0.1:{GetAvailableTcpPort()}";
        }

        /// <summary>
        /// Binds port 0 so the OS assigns a free port, reads it and releases it; the port is not
        /// held afterwards.
        /// </summary>
        private static int GetAvailableTcpPort()
        {
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// A given post-logout URI is written into the shared options, so it stays set for later
        /// logout calls; Initialise must run first.
        /// </summary>
        public async Task<string> PrepareLogoutAsync(string idToken = null, string postLogoutRedirectUri = null)
        {
            if (postLogoutRedirectUri != null)
            {
                _options.PostLogoutRedirectUri = postLogoutRedirectUri;
            }


            var request = new LogoutRequest { IdTokenHint = idToken };

            return await _client.PrepareLogoutAsync(request);
        }
        /// <summary>
        /// Does nothing unless SetAuthority stored preconfigured endpoints and keys is non-null;
        /// otherwise it replaces the key set with one parsed from each JSON string.
        /// </summary>
        public void SetValidationKeys(IEnumerable<string> keys)
        {
            if (_options.ProviderInformation != null && keys != null)
            {
                var keySet = new JsonWebKeySet();

                foreach (var serializedKey in keys)
                {
                    keySet.Keys.Add(new JsonWebKey(serializedKey));
                }

                _options.ProviderInformation.KeySet = keySet;

            }
        }
    }
}
