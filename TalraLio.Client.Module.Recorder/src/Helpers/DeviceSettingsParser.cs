/*
 * Parses a device layout XML string into a layout object. If parsing yields one, the control
 * factory is asked to create the header first and then the controls from the layout's items.
 */
using System.IO;
using TalraLio.Client.Module.Recorder.Helpers.ControlBuilders;
using TalraLio.Common.Devices.Layout;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    /// <summary>
    /// Reads a control device's layout definition (DeviceLayout.xsd XML, checked against the schema) and
    /// hands its header and items to the control factory.
    /// </summary>
    public class DeviceSettingsParser : IDeviceSettingsParser
    {
        private readonly IDeviceLayoutProcessor _layoutProcessor;

        public DeviceSettingsParser()
            : this(new DeviceLayoutProcessor())
        {
        }

        public DeviceSettingsParser(IDeviceLayoutProcessor layoutProcessor)
        {
            _layoutProcessor = layoutProcessor;
        }

        public void GetControlsForXml(string xml, IControlFactory controlFactory)
        {
            layout deviceLayout;
            // The reader lives only for the parse; everything used afterwards comes from the
            // returned layout object.
            using (var reader = new StringReader(xml))
            {
                deviceLayout = _layoutProcessor.GetLayoutObject(reader);
            }

            // A null layout creates nothing, not even the header.
            if (deviceLayout == null)
            {
                return;
            }

            // A null or empty header is skipped. The items are handed over as one collection, and
            // a null item list creates no controls.
            if (!string.IsNullOrEmpty(deviceLayout.header))
            {
                controlFactory.CreateHeader(deviceLayout.header);
            }

            if (deviceLayout.Items != null)
            {
                controlFactory.CreateControls(deviceLayout.Items);
            }
        }
    }
}
