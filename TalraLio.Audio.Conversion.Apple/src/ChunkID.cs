using System.IO;

namespace TalraLio.Audio.Conversion.Apple
{
	/// <summary>
	/// A four-character chunk tag, with each byte held as one char.
	/// </summary>
	public struct ChunkID
	{
		public char char1;
		public char char2;
		public char char3;
		public char char4;

		public override string ToString()
		{
			return new string(new char[] { this.char1, this.char2, this.char3, this.char4 });
		}

		/// <summary>
		/// strID needs at least four characters; any characters after the fourth are ignored.
		/// </summary>
		public static ChunkID LoadID(string strID)
		{
			ChunkID chunkID = new ChunkID();
			char[] chars = strID.ToCharArray();
			chunkID.char1 = chars[0];
			chunkID.char2 = chars[1];
			chunkID.char3 = chars[2];
			chunkID.char4 = chars[3];
			return chunkID;
		}

		public static ChunkID LoadID(Stream stream)
		{
			// At end of stream ReadByte returns -1, which becomes char 0xFFFF, so a short read
			// gives an ID that matches no known tag instead of throwing.
			return new ChunkID
			{
				char1 = (char)stream.ReadByte(),
				char2 = (char)stream.ReadByte(),
				char3 = (char)stream.ReadByte(),
				char4 = (char)stream.ReadByte()
			};
		}
	}
}
