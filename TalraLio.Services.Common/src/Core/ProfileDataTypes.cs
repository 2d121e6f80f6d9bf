/*
 * Serializable data contracts for profiles assigned to users. ProfileUser pairs a name with a
 * guid, and the speaker, Dict8 and outsourcing profile types each hold descriptive fields plus a
 * Users list that their constructors start empty. The Dict8 and outsourcing types also carry a
 * user name, a password and a nullable department id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
	[Serializable]
	[DataContract]
	public class ProfileUser
	{
		[DataMember]
		public string name;

		[DataMember]
		public Guid guid;

		/// <summary>
		/// Leaves name null and guid as Guid.Empty; the second constructor sets both.
		/// </summary>
		public ProfileUser()
		{
		}

		public ProfileUser(string name, Guid guid)
		{
			this.name = name;
			this.guid = guid;
		}
	}

	[Serializable]
	[DataContract]
	public class SpeakerProfileData
	{
		[DataMember]
		public Guid ProfileGuid { get; set; }

		[DataMember]
		public string ProfileName { get; set; }

		[DataMember]
		public string ProfileDesc { get; set; }

		[DataMember]
		public string SpeakerModel { get; set; }

		[DataMember]
		public string TopicModel { get; set; }

		[DataMember]
		public string Language { get; set; }

		[DataMember]
		public string Model { get; set; }

		[DataMember]
		public List<ProfileUser> Users { get; set; }

		/// <summary>
		/// IsRequired = false lets a message omit the department, and the property then stays null.
		/// </summary>
		[DataMember(IsRequired = false)]
		public int? DepartmentId { get; set; }

		public SpeakerProfileData()
		{
			this.Users = new List<ProfileUser>();
		}
	}

	[Serializable]
	[DataContract]
	public class Dict8ProfileData
	{
		[DataMember]
		public Guid ProfileGuid { get; set; }

		[DataMember]
		public string ProfileName { get; set; }

		[DataMember]
		public string ProfileDesc { get; set; }

		[DataMember]
		public int? ProfileDepartmentId { get; set; }

		/// <summary>
		/// Users is a public field here, unlike the auto-properties around it, but it is still a
		/// data member.
		/// </summary>
		[DataMember]
		public List<ProfileUser> Users;

		[DataMember]
		public string UserName { get; set; }

		[DataMember]
		public string Password { get; set; }

		public Dict8ProfileData()
		{
			this.Users = new List<ProfileUser>();
		}
	}

	[Serializable]
	[DataContract]
	public class OutsourcingProfileData
	{
		[DataMember]
		public Guid ProfileGuid { get; set; }

		[DataMember]
		public string ProfileName { get; set; }

		[DataMember]
		public string ProfileDesc { get; set; }

		[DataMember]
		public int? ProfileDepartmentId { get; set; }

		[DataMember]
		public List<ProfileUser> Users;

		[DataMember]
		public string UserName { get; set; }

		[DataMember]
		public string Password { get; set; }

		public OutsourcingProfileData()
		{
			this.Users = new List<ProfileUser>();
		}
	}

}
