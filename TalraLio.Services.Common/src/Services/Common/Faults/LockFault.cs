/*
 * Service fault preset to the task-locked error code, which also carries a user and the affected
 * task.
 */
using System.Runtime.Serialization;
using TalraLio.Services.Common.Model;

namespace TalraLio.Services.Common.Faults
{
	[DataContract]
	public class LockFault : ServiceFault
	{
		public LockFault() : base((int)TalraLio.Core.ErrorCode.TaskLocked) {}

		[DataMember]
		public UserBase User { get; set; }

		[DataMember]
		public Model.Task Task { get; set; }
	}
}
