/*
 * A single service configuration entry: a required name used as the key, and a required useConfig
 * flag read as a boolean that defaults to false.
 */
using System.Configuration;

namespace TalraLio.Services.Common.Configuration
{
    public class ServiceElement : ConfigurationElement
    {
        [ConfigurationProperty("name", DefaultValue = "", IsKey = true, IsRequired = true)]
        public string Name
        {
            get { return (string)base["name"]; }
            set { base["name"] = value; }
        }

        [ConfigurationProperty("useConfig", DefaultValue = false, IsKey = false, IsRequired = true)]
        public bool UseConfig
        {
            get { return (bool)base["useConfig"]; }
            set { base["useConfig"] = value; }
        }
    }
}
