/*
 * Base for device drivers that translate between a device's layout description and its stored
 * control settings. GetLayoutDefinition loads layout XML embedded at XmlPath, parses it, replaces
 * label keys with strings from the ResourceType resources, and serializes it again.
 * PopulateLayoutSettings and PopulateControlSettings map values in opposite directions through the
 * layout mapper. In both, control-specific fields are unpacked from, or packed into, one XML
 * string stored under the ControlDeviceSpecificInfo key. Subclasses supply only the resource path
 * and the resource type.
 */
using System;
using System.Resources;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using TalraLio.Common.Devices.Configuration;
using TalraLio.Common.Devices.Layout;
using TalraLio.Devices.Shared;

namespace TalraLio.GalveVex
{
    public abstract class DeviceDriver : IDeviceDriver
    {
        /// <summary>
        /// Settings key whose value is an XML string holding many individual fields rather than a
        /// single value.
        /// </summary>
        private const string ControlDeviceSpecificInfoKey = "ControlDeviceSpecificInfo";

        private readonly ILayoutConfigurationMapper _layoutConfigurationMapper;
        private readonly IConfigurationXmlGenerator _configurationXmlGenerator;
        private readonly IDeviceLayoutProcessor _deviceLayoutProcessor;

        protected DeviceDriver(IDeviceLayoutProcessor deviceLayoutProcessor, ILayoutConfigurationMapper layoutConfigurationMapper, IConfigurationXmlGenerator configurationXmlGenerator)
        {
            _deviceLayoutProcessor = deviceLayoutProcessor;
            _layoutConfigurationMapper = layoutConfigurationMapper;
            _configurationXmlGenerator = configurationXmlGenerator;
        }

        public virtual string GetLayoutDefinition()
        {
            string xml = GetResourceLayoutXml();
            layout layoutObject = _deviceLayoutProcessor.GetLayoutObject(new StringReader(xml));
            ResolveResources(layoutObject);
            return _deviceLayoutProcessor.GetLayoutXml(layoutObject);
        }

        /// <summary>
        /// Plain settings are mapped one to one; the device-specific entry is first split into its
        /// key/value pairs, and each pair is mapped the same way.
        /// </summary>
        public virtual void PopulateLayoutSettings(ref IDictionaryWrapper layoutValues, IDictionaryWrapper controlSettings)
        {
            foreach (string key in controlSettings.Keys())
            {
                if (key == ControlDeviceSpecificInfoKey)
                {
                    var keyValuePairs = _configurationXmlGenerator.GetValuesFromXml(controlSettings.Get(key).ToString());
                    foreach (var keyValuePair in keyValuePairs)
                    {
                        UpdateLayoutWithSetting(layoutValues, keyValuePair);
                    }
                }
                else
                {
                    UpdateLayoutWithSetting(layoutValues, new KeyValuePair<string, object>(key, controlSettings.Get(key)));
                }
            }
        }

        /// <summary>
        /// Each layout value is mapped to its configuration field. Fields the XML generator marks
        /// as control-specific are collected and written as one XML string; the rest are added to
        /// or overwritten in controlSettings directly.
        /// </summary>
        public virtual void PopulateControlSettings(ref IDictionaryWrapper controlSettings, IDictionaryWrapper layoutValues)
        {
            Dictionary<string, object> valuesWithXmlConfiguration = new Dictionary<string, object>();

            foreach (string key in layoutValues.Keys())
            {
                var keyValuePair = _layoutConfigurationMapper.ToConfigurationField(new KeyValuePair<string, object>(key, layoutValues.Get(key)));

                if (_configurationXmlGenerator.IsControlSpecificInfoKey(keyValuePair.Key))
                {
                    // Dictionary.Add throws if two layout keys map to the same configuration key.
                    valuesWithXmlConfiguration.Add(keyValuePair.Key, keyValuePair.Value);
                }
                else
                {
                    AddOrUpdateValue(controlSettings, keyValuePair);
                }
            }

            string controlDeviceSpecificInfoXml = _configurationXmlGenerator.GetXmlFromValues(valuesWithXmlConfiguration, string.Empty);
            // The XML entry is added after the loop, even when no control-specific fields were
            // found.
            controlSettings.Add(ControlDeviceSpecificInfoKey, controlDeviceSpecificInfoXml);
        }

        /// <summary>
        /// Affects only the current thread: both the UI language used for resource lookups and the
        /// formatting culture follow the given locale id, and an id unknown to CultureInfo throws.
        /// </summary>
        public void OverrideLanguage(uint lcid)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo((int)lcid);
            Thread.CurrentThread.CurrentCulture = new CultureInfo((int)lcid);
        }

        /// <summary>
        /// Each header and label arrives holding a resource key and is replaced in place by the
        /// string stored under that key. Rows, selections with their items, and toggles are walked;
        /// other item kinds keep their text.
        /// </summary>
        protected virtual void ResolveResources(layout layout)
        {
            ResourceManager manager = new ResourceManager(ResourceType);

            layout.header = manager.GetString(layout.header);

            // Resolve all the labels and texts in the layout
            foreach (object o in layout.Items)
            {
                if (o is layoutRow)
                {
                    layoutRow row = o as layoutRow;
                    foreach (object rowObj in row.Items)
                    {
                        if (rowObj is layoutRowSelection)
                        {
                            layoutRowSelection rowSelectionItem = rowObj as layoutRowSelection;
                            rowSelectionItem.label = manager.GetString(rowSelectionItem.label);
                            if (rowSelectionItem.item != null)
                            {
                                foreach (layoutRowSelectionItem r in rowSelectionItem.item)
                                {
                                    r.label = manager.GetString(r.label);
                                }
                            }
                        }
                        else if (rowObj is layoutRowToggle)
                        {
                            layoutRowToggle rowToggleItem = rowObj as layoutRowToggle;
                            rowToggleItem.label = manager.GetString(rowToggleItem.label);
                        }
                    }
                }
                else if (o is layoutSelection)
                {
                    layoutSelection selection = o as layoutSelection;
                    selection.label = manager.GetString(selection.label);
                    if (selection.item != null)
                    {
                        foreach (layoutSelectionItem r in selection.item)
                        {
                            r.label = manager.GetString(r.label);
                        }
                    }
                }
                else if (o is layoutToggle)
                {
                    layoutToggle toggle = o as layoutToggle;
                    toggle.label = manager.GetString(toggle.label);
                }
            }
        }

        protected abstract string XmlPath { get; }

        protected abstract Type ResourceType { get; }

        private string GetResourceLayoutXml()
        {
            string layoutXml = string.Empty;
            // Resources are read from the assembly of the concrete subclass, not of this base
            // class; a missing resource yields an empty string.
            using (Stream xmlStream = GetType().Assembly.GetManifestResourceStream(XmlPath))
            {
                if (xmlStream != null)
                {
                    using (StreamReader sr = new StreamReader(xmlStream))
                    {
                        layoutXml = sr.ReadToEnd();
                    }
                }
            }
            return layoutXml;
        }

        private static void AddOrUpdateValue(IDictionaryWrapper dictionary, KeyValuePair<string, object> keyValuePair)
        {
            if (dictionary.Contains(keyValuePair.Key))
            {
                dictionary.Update(keyValuePair.Key, keyValuePair.Value);
            }
            else
            {
                dictionary.Add(keyValuePair.Key, keyValuePair.Value);
            }
        }

        /// <summary>
        /// Settings whose mapped key is absent from layoutValues are dropped, since the layout is
        /// only updated and never extended.
        /// </summary>
        private void UpdateLayoutWithSetting(IDictionaryWrapper layoutValues, KeyValuePair<string, object> controlSetting)
        {
            var keyValuePair = _layoutConfigurationMapper.ToLayoutField(controlSetting);
            if (layoutValues.Contains(keyValuePair.Key))
            {
                layoutValues.Update(keyValuePair.Key, keyValuePair.Value);
            }
        }
    }
}
