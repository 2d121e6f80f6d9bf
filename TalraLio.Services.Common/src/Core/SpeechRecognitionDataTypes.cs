using System;

using System.Runtime.Serialization;

namespace TalraLio.Core
{
	#region Speech Recognition Information classes

	/// <summary>
	/// Two instances are equal when their userGuid matches, and userName is ignored.
	/// </summary>
	[Serializable]
	[DataContract]
	public class SpeechRecognitionUserInfo : IEquatable<SpeechRecognitionUserInfo>
	{
		/// <summary>
		/// The users guid
		/// </summary>
		[DataMember]
		public Guid userGuid;

		/// <summary>
		/// The users name
		/// </summary>
		[DataMember]
		public string userName;

		/// <summary>
		/// Determines whether the specified <see cref="object"/> is equal to
		/// this instance.
		/// </summary>
		/// <param name="other"></param>
		/// <returns>true if equal</returns>
		public bool Equals(SpeechRecognitionUserInfo other)
		{
			// Object.Equals(object) is not overridden, so non-generic callers still compare by
			// reference.
			return other != null && this.userGuid.Equals(other.userGuid);
		}

		public override int GetHashCode()
		{
			// The hash matches Equals because both use only userGuid.
			return this.userGuid.GetHashCode();
		}
	}

	[Serializable]
	[DataContract]
	public class SpeechRecognitionLicenceInfo
	{
		/// <summary>
		/// Whether the system is licenced
		/// </summary>
		[DataMember]
		public bool isLicenced;

		/// <summary>
		/// Licence mode is either site or concurrent:
		/// 0 = site
		/// 1 = concurrent
		/// </summary>
		[DataMember]
		public int licenceMode;

		/// <summary>
		/// Maximum servers (used in site licences)
		/// </summary>
		[DataMember]
		public int maximumServers;

		/// <summary>
		/// Maximum users (used in concurrent licences)
		/// </summary>
		[DataMember]
		public int maximumUsers;

		/// <summary>
		/// Whether the licence expires or last forever
		/// </summary>
		[DataMember]
		public bool licenceExpires;

		/// <summary>
		/// Date that licence will expire.. licence can be used until midnight
		/// </summary>
		[DataMember]
		public DateTime licenceExpiryDate;

		/// <summary>
		/// No. of days after licence expires that licence will still work
		/// </summary>
		[DataMember]
		public int licenceGracePeriod;
	}
	#endregion
}
