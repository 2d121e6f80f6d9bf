/*
 * Reads the FVER chunk's four-byte big-endian timestamp. FormAIFCChunk.Verify compares it with
 * AIFCVersion1 when a required chunk is missing.
 */
using System.IO;
using TalraLio.Audio.Conversion.Apple.Utils;

namespace TalraLio.Audio.Conversion.Apple.AIFF
{
	public class FormatVersionChunk : ChunkBase 
	{
		public const uint AIFCVersion1 = 2726318400;
		public const string ChunkIdentifier = "FVER";

		public uint timestamp;

		public FormatVersionChunk()
			: base(ChunkID.LoadID(ChunkIdentifier))
		{
		}

		protected override void ReadChunkSpecificData(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			this.timestamp = BinaryReaderBigEndian.ReadBigEndianUInt32(reader);
		}
	}
}
