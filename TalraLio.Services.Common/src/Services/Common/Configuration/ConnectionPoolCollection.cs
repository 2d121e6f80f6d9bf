/*
 * Configuration collection of connectionPool child elements keyed by name. The collection itself
 * also carries defaultSize and defaultTimeout attributes. The configuration system calls
 * CreateNewElement for each child it parses and GetElementKey to file that child under its Name.
 */
using System;
using System.Configuration;

namespace TalraLio.Services.Common.Configuration
{
    [ConfigurationCollection(typeof(ConnectionPoolElement))]
    public class ConnectionPoolCollection : ConfigurationElementCollection
    {
        internal const string PropertyName = "connectionPool";

        /// <summary>
        /// A basic map type: children appear under the ElementName tag itself rather than inside
        /// add, remove or clear tags.
        /// </summary>
        public override ConfigurationElementCollectionType CollectionType
        {
            get
            {
                return ConfigurationElementCollectionType.BasicMapAlternate;
            }
        }
        protected override string ElementName
        {
            get { return PropertyName; }
        }

        protected override bool IsElementName(string elementName)
        {
            // The tag name is matched without regard to case, so a ConnectionPool tag is also
            // accepted as a child.
            return elementName.Equals(PropertyName, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returning false keeps the collection editable at run time.
        /// </summary>
        public override bool IsReadOnly()
        {
            return false;
        }
        protected override ConfigurationElement CreateNewElement()
        {
            return new ConnectionPoolElement();
        }
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ConnectionPoolElement)element).Name;
        }

        public ConnectionPoolElement this[int idx]
        {
            get { return (ConnectionPoolElement)BaseGet(idx); }
        }

        /// <summary>
        /// When the attribute is omitted, the size defaults to 0 and the timeout on the next
        /// property defaults to zero.
        /// </summary>
        [ConfigurationProperty("defaultSize", DefaultValue = "0", IsKey = false, IsRequired = false)]
        public int DefaultMaxSize
        {
            get { return (int)base["defaultSize"]; }
            set { base["defaultSize"] = value; }
        }

        [ConfigurationProperty("defaultTimeout", DefaultValue = "00:00:00", IsKey = false, IsRequired = false)]
        public TimeSpan DefaultTimeout
        {
            get { return (TimeSpan)base["defaultTimeout"]; }
            set { base["defaultTimeout"] = value; }
        }
    }
}
