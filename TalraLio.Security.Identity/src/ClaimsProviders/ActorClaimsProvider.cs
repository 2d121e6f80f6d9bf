/*
 * Supplies the claims of the current principal's actor, the identity acting on its behalf, read
 * through an injectable principal wrapper.
 */
using TalraLio.Security.Identity.Wrappers;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Claims;

namespace TalraLio.Security.Identity.ClaimsProviders
{
	public class ActorClaimsProvider : IClaimsProvider
	{
		private readonly IClaimsPrincipalWrapper _claimsPrincipalWrapper;

		[ExcludeFromCodeCoverage]
		public ActorClaimsProvider() : this(new ClaimsPrincipalWrapper())
		{
		}

		public ActorClaimsProvider(IClaimsPrincipalWrapper claimsPrincipalWrapper)
		{
			_claimsPrincipalWrapper = claimsPrincipalWrapper ?? throw new ArgumentNullException(nameof(claimsPrincipalWrapper));
		}

		public IEnumerable<Claim> GetClaims()
		{
			// Only the primary Identity is checked. A missing principal, a non-claims identity or
			// no actor gives an empty read-only list, never null.
			if (_claimsPrincipalWrapper.Current?.Identity is ClaimsIdentity claimsIdentity && claimsIdentity.Actor != null)
				return claimsIdentity.Actor.Claims;

			return new List<Claim>().AsReadOnly();
		}
	}
}
