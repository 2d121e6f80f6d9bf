/*
 * Configuration collection of service child elements keyed by Name. Tag names are matched without
 * regard to case, the collection stays editable at run time, and the int indexer gives positional
 * access.
 */
using System;
using System.Configuration;

namespace TalraLio.Services.Common.Configuration
{
    [ConfigurationCollection(typeof(ServiceElement))]
    public class ServiceCollection : ConfigurationElementCollection
    {
        internal const string PropertyName = "service";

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
            return elementName.Equals(PropertyName, StringComparison.InvariantCultureIgnoreCase);
        }

        public override bool IsReadOnly()
        {
            return false;
        }
        /// <summary>
        /// The configuration system calls this for each service tag it parses, and GetElementKey
        /// then files the new element under its Name.
        /// </summary>
        protected override ConfigurationElement CreateNewElement()
        {
            return new ServiceElement();
        }
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ServiceElement)element).Name;
        }

        /// <summary>
        /// The index is the element's position in the collection.
        /// </summary>
        public ServiceElement this[int idx]
        {
            get { return (ServiceElement)BaseGet(idx); }
        }
    }
}
