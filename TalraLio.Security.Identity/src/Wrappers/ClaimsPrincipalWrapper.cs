/*
 * Exposes the static ClaimsPrincipal.Current through an instance so that callers can substitute
 * it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Claims;

namespace TalraLio.Security.Identity.Wrappers
{
	[ExcludeFromCodeCoverage]
	public class ClaimsPrincipalWrapper : IClaimsPrincipalWrapper
	{
		public ClaimsPrincipal Current => ClaimsPrincipal.Current;
	}
}
