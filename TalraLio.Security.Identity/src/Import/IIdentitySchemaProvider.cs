/*
 * Supplies one XmlSchema through its single GetSchema method.
 */
using System.Xml.Schema;

namespace TalraLio.Security.Identity.Import
{
    public interface IIdentitySchemaProvider
    {
        XmlSchema GetSchema();
    }
}
