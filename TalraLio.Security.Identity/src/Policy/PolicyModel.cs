using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace TalraLio.Security.Identity.Policy
{
	/// <summary>
	/// By default every required user claim and actor claim must be present, and a "sub" claim is
	/// also required.
	/// </summary>
	public class PolicyModel
	{
		public readonly string PolicyName;
		public virtual bool RequireUserId => true;
		public readonly List<Claim> RequiredClaims = new List<Claim>();
		public readonly List<Claim> RequiredActorClaims = new List<Claim>();

		public PolicyModel(string name, params Claim[] claims)
		{
			PolicyName = name;
			foreach (var claim in claims)
			{
				RequiredClaims.Add(claim);
			}
		}
		public PolicyModel(string name, List<Claim> userClaims, List<Claim> actorClaims)
		{
			PolicyName = name;
			RequiredClaims.AddRange(userClaims);
			RequiredActorClaims.AddRange(actorClaims);
		}

		public virtual bool ValidateAgainstClaims(IList<Claim> claims, IList<Claim> actorClaims)
		{
			// A claim of any type whose value is "IdentityServer" skips the user id check below.
			if (claims.Any(x => x.Value == "IdentityServer"))
			{ // Internal IdentityServer is allowed to pass through without a user id.
				return ValidateUserClaims(claims) && ValidateActorClaims(actorClaims);
			}

			if (ValidateUserClaims(claims) && ValidateActorClaims(actorClaims))
			{ // Validate that a userID is present, unless it isn't required by the policy.
				// SingleOrDefault throws InvalidOperationException when more than one "sub" claim
				// is present.
				return (RequireUserId == false) || (claims.SingleOrDefault(x => x.Type == "sub") != null);
			}

			return false;
		}

		protected virtual bool ValidateUserClaims(IList<Claim> claims)
		{ // By default the user must have all of the claims assigned to the policy.
			// An empty requirement list passes.
			return RequiredClaims.TrueForAll(x => claims.Any(y => ClaimsAreEqual(x, y)));
		}

		protected virtual bool ValidateActorClaims(IList<Claim> claims)
		{ // By default the actor must have all of the claims assigned to the policy.
			return RequiredActorClaims.TrueForAll(x => claims.Any(y => ClaimsAreEqual(x, y)));
		}

		/// <summary>
		/// Example: master (role, "") matches any role claim; master (role, "admin") matches only
		/// role "admin". Both comparisons are ordinal and case-sensitive.
		/// </summary>
		protected bool ClaimsAreEqual(Claim master, Claim toMatch)
		{ // Policy rules define what the master claim looks like. If the Value is not supplied
			// then  the type alone is what we use to qualify the claim.
			if (string.IsNullOrEmpty(master.Value))
			{
				return string.CompareOrdinal(master.Type, toMatch.Type) == 0;
			}
			return string.CompareOrdinal(master.Type, toMatch.Type) == 0 
				&& string.CompareOrdinal(master.Value, toMatch.Value) == 0;
		}
	}
}
