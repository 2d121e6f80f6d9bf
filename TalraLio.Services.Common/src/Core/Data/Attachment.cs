/*
 * Serializable attachment record tied to a task by TaskGuid; FilePath, unlike the other members,
 * carries no DataMember attribute.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core.Data
{
	public class Attachment : IAttachment
	{
		[DataMember]
		public Guid Guid { get; set; }

		[DataMember]
		public Guid TaskGuid { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public int Type { get; set; }

		[DataMember]
		public DateTime Modified { get; set; }

		public string FilePath { get; set; }
	}
}
