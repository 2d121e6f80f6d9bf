/*
 * Pairs AuthenticationSettings with an AzureADConfiguration. The parameterless constructor creates
 * an empty one, and the other stores the given instance as passed.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Authentication
{
    [DataContract]
    public class AzureADAuthenticationSettings : AuthenticationSettings
    {
        public AzureADAuthenticationSettings()
        {
            Configuration = new AzureADConfiguration();
        }

        public AzureADAuthenticationSettings(AzureADConfiguration configuration)
        {
            Configuration = configuration;
        }
    }
}
