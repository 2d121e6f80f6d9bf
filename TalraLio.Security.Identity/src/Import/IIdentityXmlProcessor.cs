/*
 * Reads XML from a TextReader into an identityExport object.
 */
using System.IO;

namespace TalraLio.Security.Identity.Import
{
    public interface IIdentityXmlProcessor
    {
        identityExport GetIdentityXml(TextReader reader);
    }
}
