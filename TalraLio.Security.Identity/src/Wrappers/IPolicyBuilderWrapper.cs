/*
 * Builds the policy models for each resource action, as read-only collections keyed by
 * ResourceAction.
 */
using System.Collections.Generic;
using TalraLio.Security.Identity.Policy;

namespace TalraLio.Security.Identity.Wrappers
{
    internal interface IPolicyBuilderWrapper
    {
        IDictionary<ResourceAction, IReadOnlyCollection<PolicyModel>> BuildPolicyModels();
    }
}
