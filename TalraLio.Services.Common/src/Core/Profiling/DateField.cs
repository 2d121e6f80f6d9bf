/*
 * Profiling field with the fixed ID profiling_datetime, hidden by default.
 */
using System.Runtime.Serialization;

namespace TalraLio.Core.Profiling
{
	[DataContract]
	public class DateField : ProfilingFieldBase
	{
		public DateField()
		{
			Visible = false;
		}

		public override string GetID()
		{
			return "profiling_datetime";
		}
	}
}
