using System.Runtime.Serialization;

namespace TalraLio.Outsourcing.Service.Interfaces.DataTypes
{
	[DataContract]
	public class Transcription
	{
		// Name of the audio file
		[DataMember]
		public string FileName { get; set; }

		// Size of audio file
		[DataMember]
		public long FileSize { get; set; }

		// Notes from the author
		[DataMember]
		public string Notes { get; set; }

		// Additional metadata passed and expected to be returned with the transcript
		[DataMember]
		public Metadata[] Metadata { get; set; }
	}
}
