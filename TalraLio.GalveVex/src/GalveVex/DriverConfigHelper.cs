/*
 * Reads and writes on/off flags for named controls in a small XML string. The string has a config
 * root, a controls child and control elements carrying controlType and value attributes. Reading
 * returns true only when a matching control has value exactly "1". Writing creates any missing
 * root, controls or control element and stores "1" or "0". Both methods swallow every exception:
 * reading then returns false, and writing leaves the string unchanged.
 */
using System;
using System.Xml;

namespace TalraLio.GalveVex
{
    public class DriverConfigHelper
    {
        public static readonly string RootTagName = "config";

        #region Control Configuration XmlTags
        private const string ControlsTagName            = "controls";  // Control Configuration parent tag name
        private const string ControlTagName             = "control";
        private const string ControlTypeAttrName        = "controlType";
        private const string ValueAttrName              = "value";
        #endregion

        /// <summary>
        /// An empty string, malformed XML, no matching controlType or any value other than "1"
        /// gives false; the first matching control wins.
        /// </summary>
        public static bool ReadControlConfigFromXml(string controlDeviceInfoXml, string name)
        {
            bool retVal = false;    // Default Control Enable is False
            try
            {
                var xmlDoc = new XmlDocument();
                XmlNode root = null;
                if (controlDeviceInfoXml.Length > 0)
                {
                    xmlDoc.LoadXml(controlDeviceInfoXml);
                    root = xmlDoc.DocumentElement;
                }
                if (root != null)
                {
                    // Select the list of Control tags within the controls parent tag
                    string controlXPath = string.Format(@"/{0}/{1}/{2}",
                        RootTagName, ControlsTagName, ControlTagName);
                    XmlNode controlNode = null;
                    // The XPath is absolute, so only control elements under a root named config
                    // and its controls child are found.
                    foreach (XmlNode node in root.SelectNodes(controlXPath))
                    {
                        XmlElement element = node as XmlElement;
                        if (element != null && element.GetAttribute(ControlTypeAttrName) == name)
                        {
                            controlNode = node;
                            break;
                        }
                    }
                    if (controlNode != null)
                    {
                        XmlElement controlElem = (XmlElement)controlNode;
                        string value = controlElem.GetAttribute(ValueAttrName) ?? "";
                        retVal = (value == "1");
                    }
                }
            }
            catch
            {
                // Swallow the exception - This is used to avoid exception break on unconfigured attribute
            }

            return retVal;
        }

        /// <summary>
        /// Example: starting from an empty string, name "Mic" and true give
        /// &lt;config&gt;&lt;controls&gt;&lt;control controlType="Mic" value="1"
        /// /&gt;&lt;/controls&gt;&lt;/config&gt;. Calling again with false rewrites that element's
        /// value to "0" rather than adding another.
        /// </summary>
        public static void SetControlConfigInXml(ref string controlDeviceInfoXml, string name, bool bValue)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                XmlNode root;
                if (controlDeviceInfoXml.Length > 0)
                {
                    xmlDoc.LoadXml(controlDeviceInfoXml);
                    root = xmlDoc.DocumentElement;
                }
                else
                {
                    root = xmlDoc.CreateElement(RootTagName);
                    xmlDoc.AppendChild(root);
                }

                // The indexer returns the first child element named controls, or null.
                XmlElement controlsElem = root[ControlsTagName];
                if (controlsElem == null)
                {
                    controlsElem = xmlDoc.CreateElement(ControlsTagName);
                    root.AppendChild(controlsElem);       // Append Controls element to the Root
                }
                // Now write the Control Type's Enable or Disable value
                string controlXPath = string.Format(@"//{0}",
                ControlTagName);
                XmlElement controlElem = null;
                // A path starting with // searches from the document root, so control elements
                // anywhere in the document are matched, not only those under controlsElem.
                foreach (XmlNode node in controlsElem.SelectNodes(controlXPath))
                {
                    XmlElement element = node as XmlElement;
                    if (element != null && element.GetAttribute(ControlTypeAttrName) == name)
                    {
                        controlElem = element;
                        break;
                    }
                }
                if (controlElem == null)
                {
                    controlElem = xmlDoc.CreateElement(ControlTagName);
                    controlsElem.AppendChild(controlElem);
                }
                controlElem.SetAttribute(ControlTypeAttrName, name);
                controlElem.SetAttribute(ValueAttrName, (bValue == true) ? "1" : "0");

                // The ref string is assigned only after every step succeeds, so a failure partway
                // keeps the caller's original XML.
                controlDeviceInfoXml = xmlDoc.OuterXml;
            }
            catch
            {
                // Swallow the exception - This is used to avoid exception break on unconfigured attribute
            }
        }
    }

}
