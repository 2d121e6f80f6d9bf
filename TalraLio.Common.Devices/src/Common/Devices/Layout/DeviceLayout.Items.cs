/*
 * Map the XML of a device layout's selections and toggles onto classes that XmlSerializer fills.
 * Attributes become string or bool properties, and repeated item children become arrays. Top-level
 * and row entries have the same shape but are separate classes, and the two selection classes hold
 * different item types (layoutSelectionItem and layoutRowSelectionItem). The serializer matches
 * these elements only when they carry the namespace named in each XmlType attribute.
 */
namespace TalraLio.Common.Devices.Layout
{
    using System.Xml.Serialization;

    // The selection (combo box) and toggle (check box) entries of a device layout, at top level and
    // inside a row; read by the drivers (labels resolved from resources) and by the recorder's control builders.
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/DeviceLayout.xsd")]
    public partial class layoutSelection
    {
        /// <summary>
        /// XmlElement("item") reads each &lt;item&gt; child directly into this array, with no
        /// wrapping element around them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public layoutSelectionItem[] item { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string label { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/DeviceLayout.xsd")]
    public partial class layoutToggle
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string label { get; set; }

        /// <summary>
        /// The @ lets the C# keyword name the property, so the XML attribute is called default;
        /// when the attribute is absent the value stays false.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool @default { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/DeviceLayout.xsd")]
    public partial class layoutRowSelection
    {
        [System.Xml.Serialization.XmlElementAttribute("item")]
        public layoutRowSelectionItem[] item { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string label { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://tempuri.org/DeviceLayout.xsd")]
    public partial class layoutRowToggle
    {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string label { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool @default { get; set; }
    }
}
