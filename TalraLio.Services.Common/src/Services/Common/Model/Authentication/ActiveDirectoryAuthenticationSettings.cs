/*
 * Pairs AuthenticationSettings with an ActiveDirectoryConfiguration. The parameterless constructor
 * creates an empty one, and the other stores whatever instance it is given, null included.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Authentication
{
    [DataContract]
    public class ActiveDirectoryAuthenticationSettings : AuthenticationSettings
    {
        public ActiveDirectoryAuthenticationSettings()
        {
            Configuration = new ActiveDirectoryConfiguration();
        }

        public ActiveDirectoryAuthenticationSettings(ActiveDirectoryConfiguration configuration)
        {
            Configuration = configuration;
        }
    }
}
