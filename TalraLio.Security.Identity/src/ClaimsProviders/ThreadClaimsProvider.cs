/*
 * Uses the thread's current principal, which gives no claims when it is absent or not a
 * ClaimsPrincipal.
 */
using System.Security.Claims;
using System.Threading;

namespace TalraLio.Security.Identity.ClaimsProviders
{
	public class ThreadClaimsProvider : ClaimsProviderBase
	{
		protected override ClaimsPrincipal GetCurrentPrincipal()
		{
			return Thread.CurrentPrincipal as ClaimsPrincipal;
		}
	}
}
