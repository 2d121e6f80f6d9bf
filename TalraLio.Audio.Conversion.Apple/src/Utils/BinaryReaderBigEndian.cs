using System;
using System.IO;
using System.Text;

namespace TalraLio.Audio.Conversion.Apple.Utils
{
	/// <summary>
	/// Reads the big-endian values that AIFF/AIFC chunks hold.
	/// </summary>
	public static class BinaryReaderBigEndian
	{
		private static byte[] ReadReversed(BinaryReader reader, int count)
		{
			byte[] bytes = reader.ReadBytes(count);
			if (bytes.Length != count)
			{
				throw new EndOfStreamException();
			}
			Array.Reverse(bytes);
			return bytes;
		}

		public static short ReadBigEndianInt16(BinaryReader reader)
		{
			return BitConverter.ToInt16(ReadReversed(reader, 2), 0);
		}

		public static int ReadBigEndianInt32(BinaryReader reader)
		{
			return BitConverter.ToInt32(ReadReversed(reader, 4), 0);
		}

		public static uint ReadBigEndianUInt32(BinaryReader reader)
		{
			return BitConverter.ToUInt32(ReadReversed(reader, 4), 0);
		}

		/// <summary>
		/// Reads an 80-bit extended precision value (big-endian on disk) as a double.
		/// </summary>
		public static double ReadBigEndian80BitFP(BinaryReader reader)
		{
			return Calrafen.LongDouble.BitConverter.ToDouble(ReadReversed(reader, 10), 0);
		}

		/// <summary>
		/// Reads a Pascal string: a count byte, the text, and a pad byte when count + 1 is odd.
		/// </summary>
		public static string ReadPString(BinaryReader reader)
		{
			int count = reader.ReadByte();
			byte[] text = reader.ReadBytes(count);
			if ((count + 1) % 2 != 0)
			{
				reader.ReadByte();
			}
			return Encoding.ASCII.GetString(text);
		}
	}
}
