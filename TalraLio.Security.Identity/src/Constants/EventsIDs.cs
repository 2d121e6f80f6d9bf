/*
 * Integer event ids 580 to 584 for OIDC settings updates, token exceptions and validation
 * failures.
 */
namespace TalraLio.Security.Identity.Constants
{
	public static class EventsIDs
	{
		public const int InfoOIDCSettingsUpdateStarted = 580;
		public const int InfoOIDCSettingsUpdateCompleted = 581;
		public const int ErrorOIDCSettingsUpdateFailed = 582;

		public const int WarningSecurityTokenFirstChanceException = 583;
		public const int ErrorTokenValidationFailed = 584;
	}
}
