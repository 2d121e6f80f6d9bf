using System;
using System.Runtime.Serialization;

namespace TalraLio.Core.Profiling
{
	/// <summary>
	/// Links an external user ID to a TalraLio user by name and Guid.
	/// </summary>
	[DataContract]
	public class UserMapping
	{
		[DataMember]
		public string UserId;
		[DataMember]
		public string TalraLioUserName;
		[DataMember]
		public Guid TalraLioUserGuid;
	}
}
