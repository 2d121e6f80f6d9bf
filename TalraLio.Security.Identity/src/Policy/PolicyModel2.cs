/*
 * A policy variant that accepts when any one required claim matches instead of all of them. An
 * empty requirement list accepts anything.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace TalraLio.Security.Identity.Policy
{
	public class PolicyModel2 : PolicyModel
	{
		public PolicyModel2(string name, params Claim[] claims) : base(name, claims)
		{
		}
		public PolicyModel2(string name, List<Claim> userClaims, List<Claim> actorClaims) : base(name, userClaims, actorClaims)
		{
		}

		protected override bool ValidateUserClaims(IList<Claim> claims)
		{
			// Requiring {role=admin, role=ops} from a user holding only role=ops passes here but
			// fails the base all-of check.
			return (RequiredClaims.Count == 0) || claims.Any(x => RequiredClaims.Any(y => ClaimsAreEqual(y, x)));
		}

		protected override bool ValidateActorClaims(IList<Claim> claims)
		{
			return (RequiredActorClaims.Count == 0) || claims.Any(x => RequiredActorClaims.Any(y => ClaimsAreEqual(y, x)));
		}
	}
}
