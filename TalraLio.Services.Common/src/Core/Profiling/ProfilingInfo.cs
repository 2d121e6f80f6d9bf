/*
 * Groups five standard profiling fields. The constructor creates each one, so a newly built
 * instance has no null field, but deserialization skips that step.
 */
using System.Runtime.Serialization;

namespace TalraLio.Core.Profiling
{
	[DataContract]
	public class ProfilingInfo
	{
		[DataMember]
		public DocumentTypeField DocumentTypeField;

		[DataMember]
		public ParentNameField ParentNameField;

		[DataMember]
		public ChildNameField ChildNameField;

		[DataMember]
		public NotesField NotesField;

		[DataMember]
		public LocationField LocationField;

		public ProfilingInfo()
		{
			DocumentTypeField = new DocumentTypeField();
			ParentNameField = new ParentNameField();
			ChildNameField = new ChildNameField();
			NotesField = new NotesField();
			LocationField = new LocationField();
		}
	}
}
