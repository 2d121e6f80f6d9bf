/*
 * Imports identity settings from a path into an Import.IdentitySettingsModel.
 */
using TalraLio.Security.Identity.Wrappers;

namespace TalraLio.Security.Identity
{
    public interface IIdentityConfigurationManager
    {
        Import.IdentitySettingsModel ImportIdentitySettings(string importPath);
    }
}
