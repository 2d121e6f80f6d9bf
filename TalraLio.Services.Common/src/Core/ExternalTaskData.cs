/*
 * Serializable field-only record of a task's identifiers, author, source, creation date and
 * length; voiceProfileGuid is nullable and stays null when no profile applies.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
	[Serializable]
	[DataContract]
	public class ExternalTaskData
	{
		[DataMember]
		public Guid taskGuid;

		[DataMember]
		public Guid fileGuid;

		[DataMember]
		public string author;

		[DataMember]
		public Guid authorGuid;

		[DataMember]
		public Guid workflowGuid;

		[DataMember]
		public Guid stepGuid;

		[DataMember]
		public Guid? voiceProfileGuid; // optional

		[DataMember]
		public DictationSource source;

		[DataMember]
		public DateTime creationDate;

		[DataMember]
		public TimeSpan taskLength;
	}
}
