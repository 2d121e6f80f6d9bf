/*
 * Decides access for a resource action, or checks one policy, given separate user and actor claim
 * sets.
 */
using System.Collections.Generic;
using System.Security.Claims;

namespace TalraLio.Security.Identity.Policy
{
    public interface IPolicyManager
    {
        bool CanAccessResourceAction(ResourceAction ra, IList<Claim> userClaims, IList<Claim> actorClaims);

        bool SatisfiesPolicy(PolicyModel policy, IEnumerable<Claim> userClaims, IEnumerable<Claim> actorClaims);
    }
}
