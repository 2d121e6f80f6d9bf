/*
 * Reads one payload entry from the credentials' access token by decoding it with
 * JwtSecurityTokenHandler, without validating it; returns the value cast to string, or an empty
 * string when the key is absent.
 */
using TalraLio.Core.Credentials;
using System.IdentityModel.Tokens.Jwt;

namespace TalraLio.Client.Oidc
{
    public static class TokenCredentialsExtensions
    {
        public static readonly string IdpMode = "idp";

        public static string GetKeyValueFromToken(this ITokenCredentials tokenCreds, string keyName)
        {
            var handler = new JwtSecurityTokenHandler();

            var jwtSecurityToken = handler.ReadJwtToken(tokenCreds.AccessToken);

            if (jwtSecurityToken != null && jwtSecurityToken.Payload.TryGetValue(keyName, out var value))
            {
                return (string)value;
            }

            return "";
        }

    }
}
