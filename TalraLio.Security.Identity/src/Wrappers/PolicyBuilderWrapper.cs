/*
 * Forwards to the static PolicyBuilder.BuildPolicyModels behind an interface, so PolicyManager can
 * be given another policy table.
 */
using System.Collections.Generic;

namespace TalraLio.Security.Identity.Wrappers
{
	internal class PolicyBuilderWrapper : IPolicyBuilderWrapper
	{
		public IDictionary<Policy.ResourceAction, IReadOnlyCollection<Policy.PolicyModel>> BuildPolicyModels()
		{
			return Policy.PolicyBuilder.BuildPolicyModels();
		}
	}
}
