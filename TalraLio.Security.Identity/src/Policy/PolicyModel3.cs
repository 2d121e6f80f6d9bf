/*
 * A policy variant whose RequireUserId is false, so matching claims are accepted without a "sub"
 * claim. Claim matching stays all-of.
 */
using System.Collections.Generic;
using System.Security.Claims;

namespace TalraLio.Security.Identity.Policy
{
	public class PolicyModel3 : PolicyModel
	{
		public override bool RequireUserId => false;
		public PolicyModel3(string name, params Claim[] claims) : base(name, claims)
		{
		}
		public PolicyModel3(string name, List<Claim> userClaims, List<Claim> actorClaims) : base(name, userClaims, actorClaims)
		{
		}
	}
}
