/*
 * Exposes the current principal's claims by handing the wrapper's Current principal to the base
 * class, which turns a null principal into an empty claim sequence.
 */
using TalraLio.Security.Identity.Wrappers;
using System.Security.Claims;

namespace TalraLio.Security.Identity.ClaimsProviders
{
    public class ClaimsProvider : ClaimsProviderBase
    {
        private readonly IClaimsPrincipalWrapper _claimPrincipalWrapper;

        public ClaimsProvider(IClaimsPrincipalWrapper claimsPrincipalWrapper)
        {
            _claimPrincipalWrapper = claimsPrincipalWrapper;
        }

        protected override ClaimsPrincipal GetCurrentPrincipal()
        {
            return _claimPrincipalWrapper.Current;
        }
    }
}
