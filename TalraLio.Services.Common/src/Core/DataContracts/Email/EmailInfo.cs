/*
 * Serializable e-mail record with body, recipient, subject, status, retry counters and attachment
 * descriptions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TalraLio.NetCommon;

namespace TalraLio.Core.DataContracts.Email
{
	[DataContract]
	public class EmailInfo
	{
		[DataMember]
		public Guid EmailGuid { get; set; }

		[DataMember]
		public string Body { get; set; }

		[DataMember]
		public string EmailAddress { get; set; }

		[DataMember]
		public string Subject { get; set; }

		[DataMember]
		public EmailStatus Status { get; set; }

		[DataMember]
		public bool IsHtml { get; set; }

		/// <summary>
		/// Attempts and MaxRetryAttempts are plain integers; nothing here compares them or keeps
		/// Attempts within the limit.
		/// </summary>
		[DataMember]
		public int Attempts { get; set; }

		[DataMember]
		public int MaxRetryAttempts { get; set; }

		[DataMember]
		public List<EmailAttachmentInfo> Attachments { get; set; }
	}
}
