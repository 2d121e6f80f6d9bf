/*
 * Reads a layout object from text and writes one back as XML.
 */
using System.IO;

namespace TalraLio.Common.Devices.Layout
{
    public interface IDeviceLayoutProcessor
    {
        layout GetLayoutObject(TextReader reader);
        string GetLayoutXml(layout reader);
    }
}
