/*
 * Company id and name as strings, plus editor font settings: a family name and a decimal size.
 */
using System.Runtime.Serialization;

namespace TalraLio.WcfServices
{
	[DataContract]
	public class CompanyData
	{
		[DataMember]
		public string CompanyID;

		[DataMember]
		public string CompanyName;
	}

	[DataContract]
	public class CompanyEditorSettings
	{
		[DataMember]
		public string FontFamily;

		[DataMember]
		public decimal FontSize;
	}
}
