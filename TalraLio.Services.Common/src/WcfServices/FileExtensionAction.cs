/*
 * Extensions to add travel in the SOAP header. Extensions to remove travel in the message body.
 */
using System.ServiceModel;

namespace TalraLio.WcfServices
{
	[MessageContract()]
	public class FileExtensionAction
	{
		[MessageHeader]                      public string[] _extensionsToAdd;
		[MessageBodyMember]                  public string[] _extensionsToRemove;
	}
}
