/*
 * Username-credentials validator that makes settings, domains and configuration optional; entries
 * must be exactly the base settings type.
 */
using TalraLio.Services.Common.Model.Authentication;

namespace TalraLio.Services.Common
{
	public class LocalCredentialsSettingsValidator : AuthenticationSettingsValidator<AuthenticationSettings>
	{
		public override bool SettingsRequired => false;

		public override bool DomainRequired => false;

		public override bool ConfigurationRequired => false;
	}
}
