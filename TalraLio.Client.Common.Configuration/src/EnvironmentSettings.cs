/*
 * Holds the identity server URL as a settable property with no default.
 */
namespace TalraLio.Client.Common.Configuration
{
    public class EnvironmentSettings : IEnvironmentSettings
    {
        public string IdentityServerUrl { get; set; }
    }
}
