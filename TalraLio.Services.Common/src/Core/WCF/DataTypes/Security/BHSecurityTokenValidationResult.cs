/*
 * Serializable outcome of a token check: a validity flag and a list of claims that is null unless
 * set.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Core.WCF.DataTypes.Security
{
	[DataContract]
	public class BHSecurityTokenValidationResult
	{
		[DataMember]
		public bool valid;

		[DataMember]
		public List<BHSecurityClaim> claims;
	}
}
