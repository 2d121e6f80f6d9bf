using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using TalraLio.Services.Common;

namespace TalraLio.Security.Identity
{
    /// <summary>
    /// Wraps JWT handling so token validation can be replaced in tests.
    /// </summary>
    public interface IJwtSecurityTokenHandler
    {
        /// <summary>
        /// Provides the delegate to fetch the authority used for validation.
        /// This will ensure the validation uses the correct token signing keys as well as validating the issuer in the token.
        /// The token issuer is validated against the supplied authority as per https://tools.ietf.org/html/rfc7519#section-4.1.1
        /// </summary>
        void SetAuthorityProvider(IAuthorityProvider authorityProvider);

        /// <summary>
        /// Provides the audiences used for the validation.
        /// </summary>
        void SetAudiences(IEnumerable<string> audiences);

        /// <summary>
        /// Validates the supplied JWT and extracts the claims.
        /// </summary>
        /// <param name="jwt">JSON Web Token.</param>
        /// <returns>A <see cref="ClaimsPrincipal"/> containing the claims from the token if it's valid, throws otherwise.</returns>
        ClaimsPrincipal ValidateToken(string jwt);

        /// <summary>
        /// Reads the supplied JWT.
        /// </summary>
        /// <param name="token">JSON Web Token.</param>
        /// <returns>A <see cref="JwtSecurityToken"/> containing the raw content of the token provided.</returns>
        JwtSecurityToken ReadJwtToken(string token);
    }
}
