/*
 * Serves just enough of OpenID Connect over HttpListener for the login tests. The constructor
 * picks a free loopback port, starts listening and runs Serve on a background task, which handles
 * one request at a time until the listener stops. /authorize records the nonce, the redirect URI
 * and the PKCE challenge. /token compares a later request against those recorded values. Tokens
 * are RS256 JWTs signed with a key generated per instance and published at /jwks under kid k1.
 * Dispose stops the listener, which also ends the Serve loop.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;

namespace TalraLio.Oidc.Tests
{
    /// <summary>
    /// A small OpenID Connect provider on 127.0.0.1 for the tests: discovery, keys, an authorize
    /// endpoint that signs the user straight in (redirect with a code) and a token endpoint that
    /// checks the code and PKCE verifier and hands out signed tokens.
    /// </summary>
    internal sealed class TinyOidcProvider : IDisposable
    {
        /// <summary>
        /// Public so tests pass the same id that the token endpoint compares with client_id.
        /// </summary>
        public const string ClientId = "TASK_MANAGER_CLIENT_ID";
        /// <summary>
        /// The only authorization code that /token accepts.
        /// </summary>
        private const string Code = "code-1";

        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// A new 2048-bit key for each provider, so tokens from one instance do not verify against
        /// another instance's /jwks.
        /// </summary>
        private readonly RSA _rsa = new RSACryptoServiceProvider(2048);
        /// <summary>
        /// Holds the private parameters used for signing. KeyId k1 matches the kid that /jwks
        /// publishes.
        /// </summary>
        private readonly RsaSecurityKey _key;

        /// <summary>
        /// Set by /authorize and read by /token. Only the last authorize call is kept, and before
        /// any call they are null, so a code exchange then fails the challenge check.
        /// </summary>
        private string _nonce;
        private string _redirectUri;
        private string _codeChallenge;

        public string Authority { get; }
        public string LastAuthorizeQuery { get; private set; }
        /// <summary>
        /// Each /token call appends its grant_type, so an empty list shows that nothing was
        /// redeemed.
        /// </summary>
        public List<string> GrantTypes { get; } = new List<string>();

        public TinyOidcProvider()
        {
            // The port comes from FreePort and is released before HttpListener binds it.
            Authority = "http://127.0.0.1:" + FreePort();
            _key = new RsaSecurityKey(_rsa.ExportParameters(true)) { KeyId = "k1" };
            _listener.Prefixes.Add(Authority + "/");
            _listener.Start();
            // Serve is not awaited; its task ends when GetContextAsync throws after Stop.
            Task.Run(Serve);
        }

        public static int FreePort()
        {
            // Port 0 lets the OS assign a free port, which is read back before the socket is
            // closed.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                // Stop or Close makes GetContextAsync throw, which ends the loop without an error.
                try { ctx = await _listener.GetContextAsync(); }
                catch { return; }
                // An exception in a handler becomes a 500 reply carrying the exception text.
                try { Handle(ctx); }
                catch (Exception ex) { Reply(ctx, 500, "text/plain", ex.ToString()); }
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            var path = ctx.Request.Url.AbsolutePath;
            switch (path)
            {
                // The discovery document lists the endpoints the client calls next; all of them
                // are under Authority, so one listener serves them.
                case "/.well-known/openid-configuration":
                    Json(ctx, 200, new Dictionary<string, object>
                    {
                        ["issuer"] = Authority,
                        ["authorization_endpoint"] = Authority + "/authorize",
                        ["token_endpoint"] = Authority + "/token",
                        ["userinfo_endpoint"] = Authority + "/userinfo",
                        ["end_session_endpoint"] = Authority + "/endsession",
                        ["jwks_uri"] = Authority + "/jwks",
                        ["token_endpoint_auth_methods_supported"] = new[] { "client_secret_post", "none" },
                    });
                    return;
                case "/jwks":
                    // Exports only the public parameters; n and e are base64url-encoded as the JWK
                    // format requires.
                    var p = _rsa.ExportParameters(false);
                    Json(ctx, 200, new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid = "k1", n = Base64UrlEncoder.Encode(p.Modulus), e = Base64UrlEncoder.Encode(p.Exponent) } } });
                    return;
                case "/authorize":
                    // The raw query is kept for tests to inspect, for example scope and
                    // ui_locales.
                    LastAuthorizeQuery = ctx.Request.Url.Query;
                    var q = HttpUtility.ParseQueryString(ctx.Request.Url.Query);
                    _nonce = q["nonce"];
                    _redirectUri = q["redirect_uri"];
                    _codeChallenge = q["code_challenge"];
                    // There is no login page, so the redirect comes straight back with the code.
                    // The state is escaped and echoed; a missing state makes EscapeDataString
                    // throw, and Serve answers 500.
                    ctx.Response.Redirect(_redirectUri + "?code=" + Code + "&state=" + Uri.EscapeDataString(q["state"]));
                    ctx.Response.Close();
                    return;
                case "/token":
                    string body;
                    // The token request is a form-encoded body, so the query-string parser reads
                    // it.
                    using (var reader = new StreamReader(ctx.Request.InputStream)) body = reader.ReadToEnd();
                    var form = HttpUtility.ParseQueryString(body);
                    GrantTypes.Add(form["grant_type"]);
                    Token(ctx, form);
                    return;
                case "/":
                    Reply(ctx, 200, "text/plain", "signed in");
                    return;
                default:
                    Reply(ctx, 404, "text/plain", "not found");
                    return;
            }
        }

        private void Token(HttpListenerContext ctx, System.Collections.Specialized.NameValueCollection form)
        {
            if (form["grant_type"] == "authorization_code")
            {
                string challenge;
                using (var sha = SHA256.Create())
                    challenge = Base64UrlEncoder.Encode(sha.ComputeHash(Encoding.ASCII.GetBytes(form["code_verifier"] ?? "")));
                // Any single mismatch among code, challenge, redirect URI and client id gives the
                // same invalid_grant.
                if (form["code"] != Code || challenge != _codeChallenge || form["redirect_uri"] != _redirectUri || form["client_id"] != ClientId)
                {
                    Json(ctx, 400, new { error = "invalid_grant" });
                    return;
                }
                // The id token's audience is the client id and it echoes the authorize nonce. The
                // access token's audience is talralio.api.
                Json(ctx, 200, new
                {
                    id_token = Sign(ClientId, new Claim("sub", "42"), new Claim("name", "alice"), new Claim("nonce", _nonce)),
                    access_token = AccessToken("1"),
                    refresh_token = "refresh-1",
                    token_type = "Bearer",
                    expires_in = 3600
                });
                return;
            }
            // Only refresh-1 can be refreshed, and the response has no id_token.
            if (form["grant_type"] == "refresh_token" && form["refresh_token"] == "refresh-1")
            {
                Json(ctx, 200, new { access_token = AccessToken("2"), refresh_token = "refresh-2", token_type = "Bearer", expires_in = 3600 });
                return;
            }
            // Every other grant or refresh token, refresh-2 included, ends here with
            // invalid_grant.
            Json(ctx, 400, new { error = "invalid_grant" });
        }

        private string AccessToken(string jti)
        {
            // Two role claims and two tid claims, so the client's handling of repeated claims can
            // be checked.
            return Sign("talralio.api", new Claim("sub", "42"), new Claim("jti", jti),
                new Claim("role", "Admin"), new Claim("role", "Typist"), new Claim("principal", "alice@site"),
                new Claim("tid", "tenant-a"), new Claim("tid", "tenant-b"));
        }

        private string Sign(string audience, params Claim[] claims)
        {
            var now = DateTime.UtcNow;
            // Valid from one minute ago to one hour ahead, so a check made right after signing is
            // not before the token's start time.
            var token = new JwtSecurityToken(Authority, audience, claims, now.AddMinutes(-1), now.AddHours(1),
                new SigningCredentials(_key, SecurityAlgorithms.RsaSha256));
            // iat is written as seconds since 1970; the cast to long drops the fraction.
            token.Payload["iat"] = (long)(now - new DateTime(1970, 1, 1)).TotalSeconds;
            return new JwtSecurityTokenHandler().WriteToken(token);
        }

        private static void Json(HttpListenerContext ctx, int status, object value)
        {
            Reply(ctx, status, "application/json", JsonConvert.SerializeObject(value));
        }

        private static void Reply(HttpListenerContext ctx, int status, string contentType, string text)
        {
            // ContentLength64 uses the UTF-8 byte count, not the string length.
            var bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>
        /// Stop and then Close; the pending GetContextAsync in Serve throws and the loop returns.
        /// </summary>
        public void Dispose()
        {
            _listener.Stop();
            _listener.Close();
        }
    }
}
