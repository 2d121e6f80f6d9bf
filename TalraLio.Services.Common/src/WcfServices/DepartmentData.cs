/*
 * Identifiers and names are strings. Related sub-departments, groups, users and views travel as
 * lists of strings. The field names, with their mixed casing, are the wire names.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.WcfServices
{
	[DataContract]
	public class DepartmentData
	{
		[DataMember]
		public string guid;

		[DataMember]
		public string name;

		[DataMember]
		public string description;

		[DataMember]
		public List<string> SubDepartments;

		[DataMember]
		public List<string> groups;

		[DataMember]
		public List<string> users;

		[DataMember]
		public List<string> views;
		
		[DataMember]
		public long level;
	}
}
