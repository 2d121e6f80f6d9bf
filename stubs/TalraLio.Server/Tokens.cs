// Stand-in for the TalraLio identity provider (OpenID Connect): discovery, signing keys, authorize (code + PKCE),
// token (authorization_code, refresh_token, password), userinfo and end-session. Users and passwords are those of
// the seed; tokens are RS256 JWTs signed with a key made at start-up. The REST API and the sync hub take only
// tokens issued here.
using System.Collections.Concurrent;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace TalraLio.Server;

public sealed class Tokens
{
    private readonly RSA _rsa = RSA.Create(2048);
    private readonly string _kid = Guid.NewGuid().ToString("N");
    private readonly Store _store;
    private readonly ConcurrentDictionary<string, AuthCode> _codes = new();
    private readonly ConcurrentDictionary<string, string> _refreshTokens = new();
    public static readonly TimeSpan Lifetime = TimeSpan.FromHours(1);

    private sealed record AuthCode(string UserId, string ClientId, string RedirectUri, string Challenge, string Method, string Nonce, string Scope, DateTimeOffset Expires);

    public Tokens(Store store) => _store = store;

    public static string Issuer(HttpRequest request) => $"{request.Scheme}://{request.Host}".ToLowerInvariant();

    private static string B64(byte[] bytes) => Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');

    private static byte[] UnB64(string s)
    {
        s = s.Replace('-', '+').Replace('_', '/');
        return Convert.FromBase64String(s.PadRight(s.Length + (4 - s.Length % 4) % 4, '='));
    }

    public string Sign(JsonObject payload)
    {
        var header = new JsonObject { ["alg"] = "RS256", ["typ"] = "JWT", ["kid"] = _kid };
        var body = B64(Encoding.UTF8.GetBytes(header.ToJsonString())) + "." + B64(Encoding.UTF8.GetBytes(payload.ToJsonString()));
        var signature = _rsa.SignData(Encoding.ASCII.GetBytes(body), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        return body + "." + B64(signature);
    }

    /// <summary>The claims of a token issued here and not expired, else null.</summary>
    public ClaimsPrincipal Validate(string token, string issuer)
    {
        var parts = token?.Split('.');
        if (parts == null || parts.Length != 3) return null;
        try
        {
            if (!_rsa.VerifyData(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]), UnB64(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
                return null;
            var payload = JsonNode.Parse(UnB64(parts[1])) as JsonObject;
            if (Json.Str(payload, "iss") != issuer || Json.Str(payload, "token_use") != "access") return null;
            var exp = payload["exp"]!.GetValue<long>();
            if (DateTimeOffset.FromUnixTimeSeconds(exp) < DateTimeOffset.UtcNow) return null;
            var claims = new List<Claim>();
            foreach (var p in payload)
            {
                if (p.Value is JsonArray a) claims.AddRange(a.Select(v => new Claim(p.Key, v!.ToString())));
                else if (p.Value != null) claims.Add(new Claim(p.Key, p.Value.ToString()));
            }
            return new ClaimsPrincipal(new ClaimsIdentity(claims, "Bearer", "name", "role"));
        }
        catch (Exception)
        {
            return null;
        }
    }

    public JsonObject FindUser(Func<JsonObject, bool> match)
    {
        lock (_store.Gate)
        {
            return _store.Collection("users").Select(p => p.Value as JsonObject).FirstOrDefault(u => u != null && match(u));
        }
    }

    private JsonObject UserByName(string userName) => FindUser(u =>
        string.Equals(Json.Str(u, "UserName"), userName, StringComparison.OrdinalIgnoreCase));

    private static bool PasswordMatches(JsonObject user, string password) =>
        user != null && Json.Str(user, "Password") is { } p && CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(p), Encoding.UTF8.GetBytes(password ?? string.Empty));

    private JsonObject Claims(JsonObject user, string issuer, string audience, string use)
    {
        var now = DateTimeOffset.UtcNow;
        var roles = new JsonArray();
        foreach (var list in new[] { "Roles", "IdentityRoles" })
            if (Json.Prop(user, list) is JsonArray r) foreach (var role in r) roles.Add(role?.ToString());
        var payload = new JsonObject
        {
            ["iss"] = issuer,
            ["aud"] = audience,
            ["sub"] = Json.Str(user, "Id"),
            ["name"] = Json.Str(user, "DisplayName"),
            ["preferred_username"] = Json.Str(user, "UserName"),
            ["principal"] = Json.Str(user, "UserName"),
            ["tid"] = Json.Str(_store.Seed, "CompanyId"),
            ["role"] = roles,
            ["iat"] = now.ToUnixTimeSeconds(),
            ["nbf"] = now.ToUnixTimeSeconds(),
            ["exp"] = now.Add(Lifetime).ToUnixTimeSeconds(),
            ["token_use"] = use,
        };
        return payload;
    }

    private IResult Issue(JsonObject user, HttpRequest request, string clientId, string nonce, string scope)
    {
        if (user == null) return Error("invalid_grant", "the user no longer exists");
        var issuer = Issuer(request);
        var access = Sign(Claims(user, issuer, "talralio-api", "access"));
        var result = new JsonObject
        {
            ["access_token"] = access,
            ["token_type"] = "Bearer",
            ["expires_in"] = (int)Lifetime.TotalSeconds,
            ["scope"] = scope ?? "openid",
        };
        if ((scope ?? "openid").Split(' ').Contains("openid"))
        {
            var id = Claims(user, issuer, clientId, "id");
            id.Remove("token_use");
            if (nonce != null) id["nonce"] = nonce;
            var hash = SHA256.HashData(Encoding.ASCII.GetBytes(access));
            id["at_hash"] = B64(hash.Take(hash.Length / 2).ToArray());
            result["id_token"] = Sign(id);
        }
        var refresh = B64(RandomNumberGenerator.GetBytes(32));
        _refreshTokens[refresh] = Json.Str(user, "Id");
        result["refresh_token"] = refresh;
        return Results.Text(result.ToJsonString(), "application/json");
    }

    private static IResult Error(string error, string description) =>
        Results.Json(new { error, error_description = description }, statusCode: 400);

    public void Map(WebApplication app)
    {
        app.MapGet("/.well-known/openid-configuration", (HttpRequest request) =>
        {
            var issuer = Issuer(request);
            return Results.Json(new Dictionary<string, object>
            {
                ["issuer"] = issuer,
                ["jwks_uri"] = issuer + "/.well-known/openid-configuration/jwks",
                ["authorization_endpoint"] = issuer + "/connect/authorize",
                ["token_endpoint"] = issuer + "/connect/token",
                ["userinfo_endpoint"] = issuer + "/connect/userinfo",
                ["end_session_endpoint"] = issuer + "/connect/endsession",
                ["response_types_supported"] = new[] { "code" },
                ["grant_types_supported"] = new[] { "authorization_code", "refresh_token", "password" },
                ["subject_types_supported"] = new[] { "public" },
                ["id_token_signing_alg_values_supported"] = new[] { "RS256" },
                ["code_challenge_methods_supported"] = new[] { "S256", "plain" },
                ["scopes_supported"] = new[] { "openid", "profile", "offline_access", "talralio-api" },
            });
        });

        app.MapGet("/.well-known/openid-configuration/jwks", () =>
        {
            var p = _rsa.ExportParameters(false);
            return Results.Json(new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid = _kid, n = B64(p.Modulus), e = B64(p.Exponent) } } });
        });

        // GET: a sign-in form (the browser's page); POST: the form's answer. A good user name and password send the
        // browser back to the client's redirect_uri with a one-time code.
        app.MapGet("/connect/authorize", (HttpRequest request) =>
        {
            var q = request.Query;
            if (string.IsNullOrEmpty(q["client_id"]) || string.IsNullOrEmpty(q["redirect_uri"]) || q["response_type"] != "code")
                return Error("invalid_request", "client_id, redirect_uri and response_type=code are required");
            var hidden = string.Concat(q.Select(kv => $"<input type=\"hidden\" name=\"{System.Net.WebUtility.HtmlEncode(kv.Key)}\" value=\"{System.Net.WebUtility.HtmlEncode(kv.Value.ToString())}\"/>"));
            var hint = System.Net.WebUtility.HtmlEncode(q["login_hint"].ToString());
            return Results.Content($"<html><body><form method=\"post\" action=\"/connect/authorize\">{hidden}" +
                $"<input name=\"username\" value=\"{hint}\"/><input name=\"password\" type=\"password\"/><button type=\"submit\">Sign in</button></form></body></html>", "text/html");
        });

        app.MapPost("/connect/authorize", async (HttpRequest request) =>
        {
            var f = await request.ReadFormAsync();
            var user = UserByName(f["username"]);
            if (!PasswordMatches(user, f["password"])) return Results.Content("Sign-in failed: unknown user name or wrong password.", "text/plain", statusCode: 401);
            var code = B64(RandomNumberGenerator.GetBytes(32));
            _codes[code] = new AuthCode(Json.Str(user, "Id"), f["client_id"], f["redirect_uri"], f["code_challenge"], f["code_challenge_method"],
                f["nonce"].ToString() is { Length: > 0 } n ? n : null, f["scope"], DateTimeOffset.UtcNow.AddMinutes(5));
            var separator = f["redirect_uri"].ToString().Contains('?') ? "&" : "?";
            var location = $"{f["redirect_uri"]}{separator}code={Uri.EscapeDataString(code)}&state={Uri.EscapeDataString(f["state"].ToString())}&scope={Uri.EscapeDataString(f["scope"].ToString())}";
            return Results.Redirect(location);
        });

        app.MapPost("/connect/token", async (HttpRequest request) =>
        {
            var f = await request.ReadFormAsync();
            var clientId = f["client_id"].ToString();
            switch (f["grant_type"].ToString())
            {
                case "authorization_code":
                    if (!_codes.TryRemove(f["code"].ToString(), out var code) || code.Expires < DateTimeOffset.UtcNow)
                        return Error("invalid_grant", "unknown or expired code");
                    if (code.ClientId != clientId || code.RedirectUri != f["redirect_uri"])
                        return Error("invalid_grant", "client_id or redirect_uri differ from the authorize request");
                    if (!string.IsNullOrEmpty(code.Challenge))
                    {
                        var verifier = f["code_verifier"].ToString();
                        var expected = code.Method == "S256" ? B64(SHA256.HashData(Encoding.ASCII.GetBytes(verifier))) : verifier;
                        if (expected != code.Challenge) return Error("invalid_grant", "code_verifier does not match");
                    }
                    return Issue(FindUser(u => Json.Str(u, "Id") == code.UserId), request, clientId, code.Nonce, code.Scope);
                case "refresh_token":
                    if (!_refreshTokens.TryRemove(f["refresh_token"].ToString(), out var userId))
                        return Error("invalid_grant", "unknown refresh token");
                    return Issue(FindUser(u => Json.Str(u, "Id") == userId), request, clientId, null, f["scope"].ToString() is { Length: > 0 } s ? s : "openid");
                case "password":
                    var user = UserByName(f["username"]);
                    if (!PasswordMatches(user, f["password"])) return Error("invalid_grant", "unknown user name or wrong password");
                    return Issue(user, request, clientId, null, f["scope"].ToString() is { Length: > 0 } sc ? sc : "openid");
                default:
                    return Error("unsupported_grant_type", f["grant_type"]);
            }
        });

        app.MapGet("/connect/userinfo", (HttpContext context) =>
        {
            var user = context.User;
            if (user?.Identity?.IsAuthenticated != true) return Results.Unauthorized();
            return Results.Json(new { sub = user.FindFirst("sub")?.Value, name = user.FindFirst("name")?.Value, preferred_username = user.FindFirst("preferred_username")?.Value });
        });

        app.MapGet("/connect/endsession", (HttpRequest request) =>
        {
            var back = request.Query["post_logout_redirect_uri"].ToString();
            return string.IsNullOrEmpty(back) ? Results.Ok() : Results.Redirect(back);
        });
    }
}
