/*
 * Read-only contract for two boolean switches, which ConfigurationHelper implements.
 */
namespace TalraLio.Client.API.Common.Utility
{
    public interface IConfigurationHelper
    {
        bool IsApiEnabled { get; }
        bool IsCompatibilityCheckEnabled { get; }
    }
}
