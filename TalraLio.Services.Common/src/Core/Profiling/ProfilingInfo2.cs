/*
 * Adds a date field and can upgrade an older ProfilingInfo.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core.Profiling
{
	[DataContract]
	public class ProfilingInfo2 : ProfilingInfo
	{
		[DataMember]
		public DateField DateField;

		public ProfilingInfo2()
		{
			DateField = new DateField();
		}

		/// <summary>
		/// this() first builds fresh fields. The five base fields are then replaced by references
		/// to the old object's fields, which are shared rather than copied.
		/// </summary>
		public ProfilingInfo2(ProfilingInfo oldProfilingInfo)
			: this()
		{
			if (oldProfilingInfo == null)
			{
				throw new ArgumentNullException("oldProfilingInfo");
			}

			DocumentTypeField = oldProfilingInfo.DocumentTypeField;
			ParentNameField = oldProfilingInfo.ParentNameField;
			ChildNameField = oldProfilingInfo.ChildNameField;
			NotesField = oldProfilingInfo.NotesField;
			LocationField = oldProfilingInfo.LocationField;
		}
	}
}
