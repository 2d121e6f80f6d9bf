/*
 * Reads the principal stored under the "ClaimsPrincipal" authorization property of the current WCF
 * security context. No context, no such key or a value that is not a ClaimsPrincipal gives null,
 * and so no claims.
 */
using System.Collections.Generic;
using System.Security.Claims;
using System.ServiceModel;

namespace TalraLio.Security.Identity.ClaimsProviders
{
	public class ServiceSecurityContextClaimsProvider : ClaimsProviderBase
	{
		protected override ClaimsPrincipal GetCurrentPrincipal()
		{
			ServiceSecurityContext context = ServiceSecurityContext.Current;
			if (context == null) return null;
			IDictionary<string, object> properties = context.AuthorizationContext.Properties;
			if (properties.ContainsKey("ClaimsPrincipal")) return properties["ClaimsPrincipal"] as ClaimsPrincipal;

			return null;
		}
	}
}
