/*
 * Answers access checks against a policy table that is built once, at construction, from
 * PolicyBuilder. Instance is the shared manager.
 */
using TalraLio.Security.Identity.Wrappers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;

namespace TalraLio.Security.Identity.Policy
{
	public sealed class PolicyManager : IPolicyManager
	{
		public static IPolicyManager Instance { get; } = new PolicyManager();

		private IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> Policies;

		internal PolicyManager() : this (new PolicyBuilderWrapper())
		{
		}

		internal PolicyManager(IPolicyBuilderWrapper policyBuilderWrapper)
		{
			Policies = policyBuilderWrapper.BuildPolicyModels();
		}

		public bool CanAccessResourceAction(ResourceAction ra, IList<Claim> userClaims, IList<Claim> actorClaims)
		{
			// A registered pair grants access when any one of its policies accepts the claims.
			if (Policies.ContainsKey(ra))
			{
				return Policies[ra].Any(policy => policy.ValidateAgainstClaims(userClaims, actorClaims));
			}

			// A pair with no registered policy is allowed only when its action starts with one of
			// these two prefixes.
			return ra.Action.StartsWith(@"http://tempuri.org/") || ra.Action.StartsWith(@"http://talralio.com/");
		}

		public bool SatisfiesPolicy(PolicyModel policy, IEnumerable<Claim> userClaims, IEnumerable<Claim> actorClaims)
		{
			// The sequences are materialized because ValidateAgainstClaims takes lists.
			return policy.ValidateAgainstClaims(userClaims.ToList(), actorClaims.ToList());
		}
	}
}
