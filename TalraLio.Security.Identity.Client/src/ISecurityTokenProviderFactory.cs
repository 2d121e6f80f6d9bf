/*
 * Supplies a token provider for a requirement; the token manager delegates provider creation to
 * it.
 */
using System.IdentityModel.Selectors;

namespace TalraLio.Security.Identity.Client
{
	public interface ISecurityTokenProviderFactory
	{
		SecurityTokenProvider GetSecurityTokenProvider(SecurityTokenRequirement requirement);
	}
}
