/*
 * Serializable e-mail template: a subject, a body, an HTML flag and a retry limit, identified by
 * TemplateGuid.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core.DataContracts.Email
{
	[DataContract]
	public class EmailTemplateInfo
	{
		[DataMember]
		public Guid TemplateGuid { get; set; }

		[DataMember]
		public string Body { get; set; }

		[DataMember]
		public string Subject { get; set; }

		[DataMember]
		public bool IsHtml { get; set; }

		[DataMember]
		public int MaxRetryAttempts { get; set; }
	}
}
