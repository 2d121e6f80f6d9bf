using System;

namespace TalraLio.Audio.Conversion.Apple
{
	/// <summary>
	/// The linear PCM format flags of the CAF description chunk (float and little-endian),
	/// plus a flag for unsigned 8-bit samples ("raw " in AIFC).
	/// </summary>
	[Flags]
	public enum PCMFormattingFlags : uint
	{
		kCAFLinearPCMFormatFlagIsFloat = 1,
		kCAFLinearPCMFormatFlagIsLittleEndian = 2,
		kCAFLinearPCMFormatFlagIs8BitUnsigned = 4
	}
}
