/*
 * Serializable data contracts that link an environment to a wave format id and name the wave
 * formats; BhWaveFormat shows its Name when converted to text.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
	[Serializable]
	[DataContract]
	public class EnvironmentWaveFormat
	{
		[DataMember]
		public int EnvironmentId { get; set; }

		[DataMember]
		public string EnvironmentName { get; set; }

		[DataMember]
		public int WaveFormatId { get; set; }
	}

	[Serializable]
	[DataContract]
	public class BhWaveFormat
	{
		[DataMember]
		public int WaveFormatId { get; set; }

		[DataMember]
		public string Name { get; set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
