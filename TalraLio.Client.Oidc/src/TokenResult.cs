/*
 * Outcome of a login or refresh: tokens, the signed-in principal and the access token expiry;
 * refresh results leave User null.
 */
using System;
using System.Security.Claims;

namespace TalraLio.Client.Oidc
{
    public class TokenResult : Result
    {
        public ClaimsPrincipal User { get; set; }

        public string IdentityToken { get; set; }

        public string AccessToken { get; set; }

        public string RefreshToken { get; set; }

        public DateTime? ExpiryDate { get; set; }
    }
}
