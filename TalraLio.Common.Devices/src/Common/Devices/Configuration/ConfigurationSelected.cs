namespace TalraLio.Common.Devices.Configuration
{
    using System.Xml.Serialization;

    // The <selected guid="..."/> element of a device configuration: which of the listed devices is in use
    // (written and read by the client's DeviceManager through its "guid" attribute).
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class configSelected
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid { get; set; }
    }
}
