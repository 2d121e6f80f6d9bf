/*
 * A folder entry that refers to its parent by name. IsCompanyFolder defaults to false.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.WcfServices
{
	[DataContract]
	public class DepartmentHierarchyData
	{
		[DataMember]
		public string Folder;

		[DataMember]
		public Guid FolderGuid;

		[DataMember]
		public string Parent;

		[DataMember]
		public bool IsCompanyFolder = false;
	}
}
