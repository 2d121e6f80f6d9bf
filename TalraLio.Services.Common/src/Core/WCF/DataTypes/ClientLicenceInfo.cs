/*
 * Serializable licence summary for a client; both day counts are nullable, so either can be
 * absent.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core.WCF.DataTypes
{
	[DataContract]
	public class ClientLicenceInfo
	{
		[DataMember]
		public string Company;

		[DataMember]
		public Guid CompanyId;

		[DataMember]
		public string Location;

		[DataMember]
		public string EditionText;

		[DataMember]
		public int? NumberOfDaysUntilExpiry;

		[DataMember]
		public int? NumberOfDaysUntilSrExpiry;
	}
}
