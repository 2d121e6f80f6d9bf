/*
 * Lists the available IdentityProvider authorities and returns the one that is configured for use.
 */
using System.Collections.Generic;
using TalraLio.Core.IdentityProviders;

namespace TalraLio.Services.Common
{
	public interface IAuthorityProvider
	{
		IEnumerable<IdentityProvider> GetAuthorities();

		IdentityProvider GetConfiguredAuthority();
	}
}
