/*
 * Reads and writes SecurityToken XML. Each Can check lets a caller test a reader or a token before
 * making the matching Read or Write call.
 */
using System.IdentityModel.Tokens;
using System.Xml;

namespace TalraLio.Services.Common.IdentityModel.Selectors
{
	public interface ISecurityTokenSerializer
	{
		bool CanReadToken(XmlReader reader);

		SecurityToken ReadToken(XmlReader reader);

		bool CanWriteToken(SecurityToken token);

		void WriteToken(XmlWriter writer, SecurityToken token);
	}
}
