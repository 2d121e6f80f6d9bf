/*
 * Serializable result carrying a task Guid, an author Guid, and the transcription and index file
 * bytes.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core.DataContracts.SpeechRecognition
{
	[DataContract]
	public class TranscriptionCompleteInfo
	{
		[DataMember]
		public Guid taskGuid;

		[DataMember]
		public Guid authorGuid;

		[DataMember]
		public byte[] transcriptionFileData;

		[DataMember]
		public byte[] transcriptionIdxFileData;

		public TranscriptionCompleteInfo(Guid taskGuid, Guid authorGuid)
		{
			this.taskGuid = taskGuid;
			this.authorGuid = authorGuid;
		}

		/// <summary>
		/// Leaves every field at its default; the byte arrays stay null until assigned.
		/// </summary>
		public TranscriptionCompleteInfo()
		{ }
	}
}
