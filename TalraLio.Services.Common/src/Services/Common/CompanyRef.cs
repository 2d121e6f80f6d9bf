/*
 * A data-contract reference to a company that carries only its Guid and name.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common
{
	[DataContract]
	public class CompanyRef
	{
		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public string Name { get; set; }
	}
}
