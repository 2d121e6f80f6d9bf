/*
 * Profiling field whose ID is the name passed to its constructor; the parameterless constructor
 * leaves id null.
 */
using System.Runtime.Serialization;

namespace TalraLio.Core.Profiling
{
	[DataContract]
	public class CustomField : ProfilingFieldBase
	{
		[DataMember]
		public string id;

		public CustomField()
		{ }

		public CustomField(string name)
		{
			id = name;
		}

		public override string GetID()
		{
			return id;
		}
	}
}
