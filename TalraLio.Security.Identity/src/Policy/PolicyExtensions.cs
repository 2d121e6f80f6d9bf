/*
 * Registers policies for a resource and action pair, copying them into a read-only collection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TalraLio.Security.Identity.Policy
{
	internal static class PolicyExtensions
	{
		public static void AddPolicy(this IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> policyDictionary, string resource, string action, params PolicyModel[] policies)
		{
			var immutableCollection = new ReadOnlyCollection<PolicyModel>(policies.ToList());
			var resourceAction = new ResourceAction(resource, action);
			// Add throws on a duplicate key, and keys compare case-insensitively, so
			// ("Orders","Read") followed by ("orders","READ") fails.
			policyDictionary.Add(resourceAction, immutableCollection);
		}
	}
}
