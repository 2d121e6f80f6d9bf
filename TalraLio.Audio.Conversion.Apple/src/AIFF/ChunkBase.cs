using System.IO;
using TalraLio.Audio.Conversion.Apple.Utils;

namespace TalraLio.Audio.Conversion.Apple.AIFF
{
	public class ChunkBase
	{
		protected long _filepos;

		public ChunkID ckID;
		public int ckDataSize;

		public ChunkBase()
		{

		}
		public ChunkBase(ChunkID chunkID)
		{
			this.ckID = chunkID;
		}

		/// <summary>
		/// When afterID is true the caller has already read the four ID bytes, so the chunk start
		/// is four bytes back.
		/// </summary>
		public void LoadChunkData(Stream stream, bool afterID)
		{
			if( afterID ) {
				_filepos = stream.Position - 4;
			}
			else {
				_filepos = stream.Position;
				this.ckID = ChunkID.LoadID(stream);
			}

			// read the rest of the header
			BinaryReader reader = new BinaryReader(stream);
			// The size excludes the 8-byte header and the pad byte.
			this.ckDataSize = BinaryReaderBigEndian.ReadBigEndianInt32(reader);

			// do the rest of the extraction here for derived types
			this.ReadChunkSpecificData(stream);

			// eat a filler byte (which isn't included in the chunk size) if necessary
			this.ReadPaddingByteIFNecessary(stream);
		}

		/// <summary>
		/// Overrides must consume exactly ckDataSize bytes, or the padding read and the next chunk
		/// will be misaligned.
		/// </summary>
		protected virtual void ReadChunkSpecificData(Stream stream)
		{
			// by default we just seek over the rest of the chunk so that it's skipped
			stream.Seek(this.ckDataSize, SeekOrigin.Current);
		}

		private void ReadPaddingByteIFNecessary(Stream stream)
		{
			// Chunks are padded to even lengths; an odd size has one extra byte that is not
			// counted.
			if (this.ckDataSize % 2 != 0)
			{
				stream.ReadByte();
			}
		}
	}
}
