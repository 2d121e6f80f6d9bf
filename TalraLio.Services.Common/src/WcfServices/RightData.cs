/*
 * A right's identifier and name, both carried as strings.
 */
using System.Runtime.Serialization;

namespace TalraLio.WcfServices
{
	[DataContract]
	public class RightData
	{

		[DataMember]
		public string guid;

		[DataMember]
		public string name;
	}
}
