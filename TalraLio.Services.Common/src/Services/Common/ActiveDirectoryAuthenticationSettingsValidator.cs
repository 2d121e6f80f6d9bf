/*
 * Validates Active Directory authentication settings with the shared base validator. Entries may
 * omit configuration, but any configuration they carry must be an ActiveDirectoryConfiguration.
 */
using TalraLio.Services.Common.Model.Authentication;

namespace TalraLio.Services.Common
{
	public class ActiveDirectoryAuthenticationSettingsValidator : AuthenticationSettingsValidator<ActiveDirectoryAuthenticationSettings>
	{
		public override bool ConfigurationRequired => false;

		protected override ErrorResult ValidateConfiguration(AuthenticationConfiguration configuration)
		{
			if (!(configuration is ActiveDirectoryConfiguration))
			{
				return new ErrorResult { IsError = true, ErrorMessage = "Invalid configuration type" };
			}

			return new ErrorResult();
		}
	}
}
