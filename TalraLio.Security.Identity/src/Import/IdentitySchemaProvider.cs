/*
 * Loads the identity export XSD embedded as a manifest resource in this assembly, and returns null
 * when that resource is not present.
 */
using System.IO;
using System.Reflection;
using System.Xml.Schema;

namespace TalraLio.Security.Identity.Import
{
	public class IdentitySchemaProvider : IIdentitySchemaProvider
	{
		public XmlSchema GetSchema()
		{
			using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("TalraLio.Security.Identity.Import.IdentityServerExport.xsd"))
			{
				if (stream != null)
				{
					return XmlSchema.Read(stream, null);
				}
			}

			return null;
		}
	}
}
