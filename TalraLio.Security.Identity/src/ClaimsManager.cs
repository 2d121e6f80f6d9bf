/*
 * Supplies a claims manager built on ClaimsManagerBase; Instance wires a ClaimsProvider over a
 * ClaimsPrincipalWrapper on first read and returns that object afterwards.
 */
using TalraLio.Security.Identity.Abstractions;
using TalraLio.Security.Identity.ClaimsManagers;
using TalraLio.Security.Identity.ClaimsProviders;
using TalraLio.Security.Identity.Wrappers;

namespace TalraLio.Security.Identity
{
    public sealed class ClaimsManager : ClaimsManagerBase
    {
        private static IClaimsManager _claimsManager;

        public static IClaimsManager Instance =>
            _claimsManager ?? (_claimsManager = new ClaimsManager(new ClaimsProvider(new ClaimsPrincipalWrapper())));

        public ClaimsManager(IClaimsProvider claimsProvider) : base(claimsProvider)
        {
        }
    }
}
