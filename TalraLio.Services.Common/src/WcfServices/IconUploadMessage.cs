/*
 * The icon's Guid string goes in the header and the file bytes in the body.
 */
using System.ServiceModel;

namespace TalraLio.WcfServices
{
	[MessageContract()]
	public class IconUploadMessage
	{
		[MessageHeader] public string _iconGuid;
		[MessageBodyMember] 
		public byte[] _fileData;  
	}

}
