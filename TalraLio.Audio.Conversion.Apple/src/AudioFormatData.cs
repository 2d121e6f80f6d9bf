/*
 * Carries the stream format from AIFFConverter into ConvertToPCM; ExtraData holds
 * converter-specific bytes, such as the LPCM input flags.
 */
namespace TalraLio.Audio.Conversion.Apple
{
	public class AudioFormatData
	{
		public int SampleRate { get; set; }

		public short NumChannels { get; set; }

		public long SampleFrames { get; set; }

		public uint BytesPerPacket { get; set; }

		public short BitsPerSample { get; set; }

		public byte[] ExtraData { get; set; }
	}
}
