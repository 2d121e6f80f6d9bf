/*
 * Serializable record handed to transcription, bundling task, file and author identifiers with the
 * dictation source, a correction flag, the speaker profile and the transcription settings.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
	[Serializable]
	[DataContract]
	public class TranscriptionTaskData
	{
		[DataMember]
		public Guid taskGuid;

		[DataMember]
		public Guid fileGuid;

		[DataMember]
		public Guid authorGuid;

		[DataMember]
		public string author;

		[DataMember]
		public DictationSource source;

		[DataMember]
		public bool isCorrection;

		[DataMember]
		public SpeakerProfileData speakerProfile;
		
		[DataMember]
		public TranscriptionSettings settings;

	}
}
