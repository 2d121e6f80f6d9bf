/*
 * Adds parent-child search options, custom fields and display mappings, and can upgrade a
 * ProfilingInfo2.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Core.Profiling
{
	[DataContract]
	public class ProfilingInfo3 : ProfilingInfo2
	{
		[DataMember]
		public bool UseSearchableParentChild;
		/// <summary>
		/// Field initializers do not run during data contract deserialization, so a missing member
		/// leaves this flag false and the lists null.
		/// </summary>
		[DataMember]
		public bool FilterChildMRUValuesBasedOnParent = true;

		[DataMember]
		public List<CustomField> CustomFields = new List<CustomField>();

		[DataMember]
		public List<SessionDisplayFieldMapping> DisplayFieldMappings = new List<SessionDisplayFieldMapping>();

		public ProfilingInfo3()
		{ }

		public ProfilingInfo3(ProfilingInfo2 oldProfilingInfo)
			: base(oldProfilingInfo)
		{
			DateField = oldProfilingInfo.DateField;
		}
	}
}
