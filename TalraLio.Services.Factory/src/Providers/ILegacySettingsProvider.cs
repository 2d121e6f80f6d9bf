/*
 * Settings provider whose service host address can also be set from a string.
 */
namespace TalraLio.Services.Factory.Providers
{
	public interface ILegacySettingsProvider : Interfaces.ISettingsProvider
	{
		void SetServiceHostAddress(string address);
	}
}
