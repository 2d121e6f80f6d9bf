/*
 * Serializable data contract describing a task by long id, integer status and message text.
 */
using System.Runtime.Serialization;

namespace TalraLio.Outsourcing.Service.Interfaces.DataTypes
{
	[DataContract]
	public class Task
	{
		[DataMember]
		public long TaskId { get; set; }

		[DataMember]
		public int Status { get; set; }

		[DataMember]
		public string Message { get; set; }
	}
}
