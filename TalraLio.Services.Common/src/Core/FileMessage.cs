/*
 * WCF message contract that sends a file's name as a header and its raw bytes as the body.
 */
using System.ServiceModel;

namespace TalraLio.Core
{
	using System;

	[MessageContract]
	public class FileMessage
	{
		#region Fields
		[MessageHeader]
		public string Filename;

		[MessageBodyMember]
		public Byte[] FileData;
		#endregion
	}
}
