/*
 * Sends the attachment bytes as the message body and their metadata as headers; the EmailGuid
 * header must be understood.
 */
using System;
using System.ServiceModel;

namespace TalraLio.Core.DataContracts.Email
{
	[MessageContract]
	public class EmailAttachmentMessage
	{
		[MessageHeader(MustUnderstand = true)]
		public Guid EmailGuid { get; set; }

		[MessageHeader]
		public string FileName { get; set; }

		[MessageHeader]
		public string MimeType { get; set; }

		[MessageBodyMember(Order = 1)]
		public byte[] AttachmentData { get; set; }
	}
}
