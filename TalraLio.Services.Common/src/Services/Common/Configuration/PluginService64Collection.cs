/*
 * Configuration collection of service64 child elements keyed by their Path. Tag names are matched
 * without regard to case, and the collection stays editable at run time. AddNewElement lets code
 * append entries after the file is loaded.
 */
using System;
using System.Configuration;


namespace TalraLio.Services.Common.Configuration
{
    [ConfigurationCollection(typeof(Service64Element))]
    public class PluginService64Collection : ConfigurationElementCollection
    {
        internal const string PropertyName = "service64";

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
        protected override ConfigurationElement CreateNewElement()
        {
            return new Service64Element();
        }
        protected override object GetElementKey(ConfigurationElement element)
        {
            // The key is the element's Path, so entries are told apart by path rather than by
            // position.
            return ((Service64Element)element).Path;
        }

        public Service64Element this[int idx]
        {
            get { return (Service64Element)BaseGet(idx); }
        }
        public void AddNewElement(Service64Element element)
        {
            // LockItem is cleared first so that the collection accepts the new element through
            // BaseAdd.
            LockItem = false;
            BaseAdd(element);
        }
    }  
}
