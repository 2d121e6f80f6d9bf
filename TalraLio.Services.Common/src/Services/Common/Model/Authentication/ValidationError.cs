/*
 * Six authentication validation failures, each a missing or invalid item; SettingsMissing is 0,
 * the default.
 */
namespace TalraLio.Services.Common.Model.Authentication
{
    public enum ValidationError
    {
        SettingsMissing,
        SettingsInvalid,
        DomainMissing,
        DomainInvalid,
        ConfigurationMissing,
        ConfigurationInvalid
    }
}
