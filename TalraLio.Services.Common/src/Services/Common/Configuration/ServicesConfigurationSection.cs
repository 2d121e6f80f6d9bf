/*
 * Configuration section that groups three child collections: connectionPools, services and
 * pluginservice64. Each property reads and writes its collection through the section's property
 * bag.
 */
using System.Configuration;

namespace TalraLio.Services.Common.Configuration
{
    public class ServicesConfigurationSection : ConfigurationSection
    {
        [ConfigurationProperty("connectionPools")]
        public ConnectionPoolCollection ConnectionPoolsElement
        {
            // The as cast returns null rather than throwing if the stored value is of another
            // type.
            get { return this["connectionPools"] as ConnectionPoolCollection; }
            set { this["connectionPools"] = value; }
        }

        [ConfigurationProperty("services")]
        public ServiceCollection ServicesElement
        {
            get { return this["services"] as ServiceCollection; }
            set { this["services"] = value; }
        }

        [ConfigurationProperty("pluginservice64")]
        public PluginService64Collection PluginService64CollectionElement
        {
            get { return this["pluginservice64"] as PluginService64Collection; }
            set { this["pluginservice64"] = value; }
        }
    }
}
