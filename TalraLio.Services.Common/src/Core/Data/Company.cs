/*
 * Serializable company record with an optional OrderId and two license counts, Licenses and
 * GraceLicenses, held as plain integers with no range checks.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core.Data
{
	[DataContract]
	public class Company
	{
		[DataMember]
		public Guid Guid { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public Guid? OrderId { get; set; }

		[DataMember]
		public string Locale { get; set; }

		[DataMember]
		public int Licenses { get; set; }

		[DataMember]
		public int GraceLicenses { get; set; }
	}
}
