/*
 * Service fault preset to the form-locked error code, which also carries a user and the affected
 * form.
 */
using System.Runtime.Serialization;
using TalraLio.Services.Common.Model;

namespace TalraLio.Services.Common.Faults
{
	[DataContract]
	public class FormLockFault : ServiceFault
	{
		public FormLockFault() : base((int)TalraLio.Core.ErrorCode.FormLocked) { }

		[DataMember]
		public UserBase User { get; set; }

		[DataMember]
		public Model.Form Form { get; set; }
	}
}
