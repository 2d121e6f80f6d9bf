using System.Collections.Generic;
using System.Security.Claims;
using System.ServiceModel;

namespace TalraLio.Security.Identity.ClaimsProviders
{
	public class ServiceSecurityContextClaimsProvider : ClaimsProviderBase
	{
		protected override ClaimsPrincipal GetCurrentPrincipal()
		{
			IDictionary<string, object> properties = ServiceSecurityContext.Current.AuthorizationContext.Properties;
			if (properties.ContainsKey("ClaimsPrincipal")) return properties["ClaimsPrincipal"] as ClaimsPrincipal;

			return null;
		}
	}
}
