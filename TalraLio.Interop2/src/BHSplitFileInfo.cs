/*
 * Wraps one entry of the list that BHWavFileSplitterClass.SplitWavFile returns, reporting a file
 * name, a time in whole seconds and a Guid through out parameters.
 */
using System.Runtime.InteropServices;
using System;
using TalraLio;

namespace TalraLio.Interop2
{
	// Class BHSplitFileInfoClass

	#region BHSplitFileInfoClass
	[GuidAttribute("764313C8-8558-49AB-9E02-AD52BE22F438"), CoClass(typeof(BHSplitFileInfoClass)), ComImport()]
	public interface BHSplitFileInfo : IBHSplitFileInfo
	{
	}

	[GuidAttribute("764313C8-8558-49AB-9E02-AD52BE22F438"), ComImport(), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class BHSplitFileInfoClass : IBHSplitFileInfo, BHSplitFileInfo
	{
		// Methods
		[DispId(1)]
		public virtual extern void GetFileName(
			[MarshalAs(UnmanagedType.BStr)] out string fileName);
		
		/// <summary>
		/// DispId values 1 to 3 fix the dispatch identifiers, so renumbering them changes which
		/// member a late-bound caller reaches.
		/// </summary>
		[DispId(2)]
		public virtual extern void GetTimeInSeconds(out uint timeInSeconds);

		[DispId(3)]
		public virtual extern void GetTaskGuid(out Guid taskGuid);

	}

	#endregion
}
