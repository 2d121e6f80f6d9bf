/*
 * Serializable description of one e-mail attachment, linked to its e-mail by EmailGuid, carrying
 * the file name and MIME type but no content.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace TalraLio.Core.DataContracts.Email
{
	[DataContract]
	public class EmailAttachmentInfo
	{
		[DataMember]
		public Guid AttachmentGuid { get; set; }

		[DataMember]
		public Guid EmailGuid { get; set; }

		[DataMember]
		public string FileName { get; set; }

		[DataMember]
		public string MimeType { get; set; }
	}
}
