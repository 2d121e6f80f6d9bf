/*
 * Serializable claim held as a pair of type and value strings.
 */
using System.Runtime.Serialization;

namespace TalraLio.Core.WCF.DataTypes.Security
{
	[DataContract]
	public class BHSecurityClaim 
	{
		[DataMember]
		public string type;

		[DataMember]
		public string value;
	}
}
