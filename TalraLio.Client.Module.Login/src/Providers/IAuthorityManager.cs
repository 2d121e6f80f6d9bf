/*
 * Supplies the identity provider that login authenticates against.
 */
using TalraLio.Core.IdentityProviders;

namespace TalraLio.Client.Module.Login.Providers
{
	public interface IAuthorityManager
	{
		IdentityProvider GetIdentityProvider();
	}
}
