/*
 * Login manager members that initialise and expose the identity provider and sign out.
 */
using TalraLio.Core.IdentityProviders;

namespace TalraLio.Client.Module.Login
{
    public partial interface ILoginManager
    {
	    IdentityProvider Initialise();
	    IdentityProvider Authority { get; }
		bool SignOut();
	}
}
