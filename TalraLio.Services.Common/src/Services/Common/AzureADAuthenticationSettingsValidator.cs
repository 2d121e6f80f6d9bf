/*
 * Validates Azure AD authentication settings with the shared base validator, which by default
 * requires settings, domains and configuration. The configuration must be an AzureADConfiguration
 * with a non-empty client ID and tenant ID, and the checks stop at the first failure.
 */
using TalraLio.Services.Common.Model.Authentication;

namespace TalraLio.Services.Common
{
	public class AzureADAuthenticationSettingsValidator : AuthenticationSettingsValidator<AzureADAuthenticationSettings>
	{
		protected override ErrorResult ValidateConfiguration(AuthenticationConfiguration configuration)
		{
			var azureAdConfiguration = configuration as AzureADConfiguration;
			if (azureAdConfiguration == null)
			{
				return new ErrorResult {IsError = true, ErrorMessage = "Invalid configuration type" };
			}

			if (string.IsNullOrEmpty(azureAdConfiguration.ClientId))
			{
				return new ErrorResult { IsError = true, ErrorMessage = "Invalid Client ID"};
			}

			if (string.IsNullOrEmpty(azureAdConfiguration.TenantId))
			{
				return new ErrorResult { IsError = true, ErrorMessage = "Invalid Tenant ID" };
			}

			return new ErrorResult();
		}
	}
}
