/*
 * Serializable holder for identity, access and refresh tokens plus an optional expiry.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core.Credentials
{
	[DataContract]
	public class TokenContainer : ITokenContainer
	{
		[DataMember]
		public string IdentityToken { get; set; }

		[DataMember]
		public string AccessToken { get; set; }

		[DataMember]
		public string RefreshToken { get; set; }

		[DataMember]
		public DateTime? ExpiryDate { get; set; }

		/// <summary>
		/// True only when all three tokens are null; ExpiryDate is ignored, and empty strings count
		/// as present.
		/// </summary>
		public bool IsEmpty()
		{
			return IdentityToken == null && AccessToken == null && RefreshToken == null;
		}
	}
}
