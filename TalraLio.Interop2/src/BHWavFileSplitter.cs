/*
 * Declares a creatable COM class that takes a wave file path, a partition count and an overlap in
 * seconds, and hands back a count and an array of BHSplitFileInfo entries.
 */
using System.Runtime.InteropServices;
using TalraLio;

namespace TalraLio.Interop2
{
	// Class BHWavFileSplitterClass

	#region BHWavFileSplitterClass
	[GuidAttribute("0E298161-6ED4-4585-8FB4-4A6D4FCB0BCA"), CoClass(typeof(BHWavFileSplitterClass)), ComImport()]
	public interface BHWavFileSplitter : IBHWavFileSplitter
	{
	}

	/// <summary>
	/// fileName is marshalled as an LPWStr, a null-terminated UTF-16 string, and the size and the
	/// list come back through separate out parameters.
	/// </summary>
	[GuidAttribute("0E298161-6ED4-4585-8FB4-4A6D4FCB0BCA"), ComImport(), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class BHWavFileSplitterClass : IBHWavFileSplitter, BHWavFileSplitter
	{
		// Methods
		[DispId(1)]
		public virtual extern void SplitWavFile(
			[In, MarshalAs(UnmanagedType.LPWStr)] string fileName,
			[In] uint numberOfPartitions,
			[In] uint overlapInSecs,
			out uint wavFileListSize,
			out BHSplitFileInfo[] wavFileList);
	}

	#endregion
}
