/*
 * Converts config objects to XML text and back.
 */
using System.IO;

namespace TalraLio.Common.Devices.Configuration
{
    public interface IConfigurationXmlProcessor
    {
        config GetConfigObject(TextReader reader);
        string GetConfigXml(config config);
    }
}
