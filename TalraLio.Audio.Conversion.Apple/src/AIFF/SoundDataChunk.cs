using System.IO;
using TalraLio.Audio.Conversion.Apple.Utils;

namespace TalraLio.Audio.Conversion.Apple.AIFF
{
	/// <summary>
	/// The SSND chunk: an offset, a block size, then the sample data.
	/// </summary>
	public class SoundDataChunk : ChunkBase
	{
		public const string ChunkIdentifier = "SSND";

		public uint offset;
		public uint blockSize;

		public SoundDataChunk()
			: base(ChunkID.LoadID(ChunkIdentifier))
		{
		}

		protected override void ReadChunkSpecificData(Stream stream)
		{
			BinaryReader reader = new BinaryReader(stream);
			this.offset = BinaryReaderBigEndian.ReadBigEndianUInt32(reader);
			this.blockSize = BinaryReaderBigEndian.ReadBigEndianUInt32(reader);
			// The sample data is not kept: skip it (the two fields above are 8 of ckDataSize).
			stream.Seek(this.ckDataSize - 8, SeekOrigin.Current);
		}

		/// <summary>
		/// Positions the stream at the first sample: chunk header (8), offset and block size (8),
		/// then the offset bytes.
		/// </summary>
		public void MoveToAudioDataStart(Stream stream)
		{
			stream.Seek(this._filepos + 16 + this.offset, SeekOrigin.Begin);
		}
	}
}
