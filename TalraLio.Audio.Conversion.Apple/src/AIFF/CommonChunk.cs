/*
 * Reads the COMM chunk body, which ChunkBase calls after the size field. The fields are read
 * big-endian in file order: channels, frame count, sample size, an 80-bit sample rate, the
 * four-character compression type and a Pascal-string name. Reordering the reads would misparse
 * every field after the change.
 */
using System.IO;
using TalraLio.Audio.Conversion.Apple.Utils;

namespace TalraLio.Audio.Conversion.Apple.AIFF
{
	public class CommonChunk : ChunkBase 
	{
		public const string ChunkIdentifier = "COMM";

		public short numChannels;
		public uint sampleFrames;
		public short sampleSize;
		public double sampleRate;
		public ChunkID compressionType;
		public string compressionName;

		public CommonChunk()
			: base(ChunkID.LoadID(ChunkIdentifier))
		{

		}

		protected override void ReadChunkSpecificData(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);

			this.numChannels = BinaryReaderBigEndian.ReadBigEndianInt16(reader);
			this.sampleFrames = BinaryReaderBigEndian.ReadBigEndianUInt32(reader);
			this.sampleSize = BinaryReaderBigEndian.ReadBigEndianInt16(reader);
			this.sampleRate = BinaryReaderBigEndian.ReadBigEndian80BitFP(reader);
			this.compressionType = ChunkID.LoadID(stream);
			this.compressionName = BinaryReaderBigEndian.ReadPString(reader);
		}
	}
}
