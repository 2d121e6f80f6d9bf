/*
 * Picks an authentication settings validator for a given ProviderKind.
 */
using TalraLio.NetCommon;

namespace TalraLio.Services.Common
{
	public interface IAuthenticationSettingsValidatorFactory
	{
		IAuthenticationSettingsValidator Create(ProviderKind authProvider);
	}
}
