using System.Configuration;

namespace TalraLio.Services.Common.Configuration
{
    /// <summary>
    /// One service64 entry of the pluginservice64 collection, keyed by its path.
    /// </summary>
    public class Service64Element : ConfigurationElement
    {
        [ConfigurationProperty("path", DefaultValue = "", IsKey = true, IsRequired = true)]
        public string Path
        {
            get { return (string)base["path"]; }
            set { base["path"] = value; }
        }
    }
}
