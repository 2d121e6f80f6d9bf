/*
 * A single connectionPool configuration entry with a name key and required maxSize and timeout
 * attributes, stored in the base ConfigurationElement property bag.
 */
using System;
using System.Configuration;

namespace TalraLio.Services.Common.Configuration
{
    public class ConnectionPoolElement : ConfigurationElement
    {
        [ConfigurationProperty("name", DefaultValue = "", IsKey = true, IsRequired = true)]
        public string Name
        {
            get { return (string)base["name"]; }
            set { base["name"] = value; }
        }

        [ConfigurationProperty("maxSize", DefaultValue = "0", IsKey = false, IsRequired = true)]
        public int MaxSize
        {
            get { return (int)base["maxSize"]; }
            set { base["maxSize"] = value; }
        }

        /// <summary>
        /// The timeout text is parsed as a TimeSpan, so 00:00:30 means thirty seconds.
        /// </summary>
        [ConfigurationProperty("timeout", DefaultValue = "00:00:00", IsKey = false, IsRequired = true)]
        public TimeSpan Timeout
        {
            get { return (TimeSpan)base["timeout"]; }
            set { base["timeout"] = value; }
        }
    }
}
