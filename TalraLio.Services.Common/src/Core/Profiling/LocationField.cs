/*
 * Location profiling field with a fixed ID, a list of allowed locations that starts empty, and
 * custom values allowed by default.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Core.Profiling
{
	[DataContract]
	public class LocationField : ProfilingFieldBase
	{
		[DataMember]
		public List<string> Locations;

		[DataMember]
		public bool DisallowCustomValues;

		public LocationField()
		{
			DisallowCustomValues = false;
			Locations = new List<string>();
		}

		public override string GetID()
		{
			return "profiling_location";
		}
	}
}
