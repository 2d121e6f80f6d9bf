/*
 * Groups a task, its attachments and its notes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using TalraLio.Core.Data;

namespace TalraLio.Core.DataContracts.Approvals
{
	[DataContract]
	public class Approval
	{
		/// <summary>
		/// Deserialization skips this constructor, so Attachments can still arrive null.
		/// </summary>
		public Approval()
		{
			Attachments = new List<Attachment>();
		}

		[DataMember]
		public Task Task { get; set; }

		[DataMember]
		public List<Attachment> Attachments { get; set; }

		[DataMember]
		public string Notes { get; set; }
	}
}
