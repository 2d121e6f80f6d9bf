/*
 * Declares a readable and writable identity server URL setting.
 */
namespace TalraLio.Client.Common.Configuration
{
    public interface IEnvironmentSettings
    {
        string IdentityServerUrl { get; set; }
    }
}
