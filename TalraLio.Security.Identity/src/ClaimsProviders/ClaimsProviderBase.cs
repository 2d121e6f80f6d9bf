/*
 * Subclasses only supply the current principal. GetClaims returns that principal's claims, or an
 * empty array when it is null, so callers never get null.
 */
using System.Collections.Generic;
using System.Security.Claims;

namespace TalraLio.Security.Identity.ClaimsProviders
{
    public abstract class ClaimsProviderBase : IClaimsProvider
    {
        protected abstract ClaimsPrincipal GetCurrentPrincipal();

        public IEnumerable<Claim> GetClaims()
        {
            ClaimsPrincipal principal = GetCurrentPrincipal();
            return principal != null ? principal.Claims : new Claim[0];
        }
    }
}
