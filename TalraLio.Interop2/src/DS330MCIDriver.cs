/*
 * Declares a second creatable COM class on IBHCommandEvents, with the same members and signatures
 * as CGameportFPDriverClass, so either one can be handed to code written against that interface.
 */
using System.Runtime.InteropServices;
using TalraLio;

namespace TalraLio.Interop2
{
	// Class DS330MCIDriverClass

	#region DS330MCIDriverClass
	[GuidAttribute("4B5944AE-CE3E-458E-89EC-66E26CE091C9"), CoClass(typeof(DS330MCIDriverClass)), ComImport()]
	public interface DS330MCIDriver : IBHCommandEvents
	{
	}

	[GuidAttribute("4B5944AE-CE3E-458E-89EC-66E26CE091C9"), ComImport(), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class DS330MCIDriverClass : IBHCommandEvents, DS330MCIDriver
	{
		// Methods
		public virtual extern void OnButtonUp(
			[ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
		
		public virtual extern void OnButtonDown(
			[ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
		
		/// <summary>
		/// ComAliasName only records the type library's alias for the parameter; the value itself
		/// is marshalled as the int-based CommandType.
		/// </summary>
		public virtual extern void OnCommand(
			[ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
		
		/// <summary>
		/// Connect takes the IBHCommand as a COM interface pointer, while Disconnect takes no
		/// argument.
		/// </summary>
		public virtual extern void Connect(
			[MarshalAs(UnmanagedType.Interface)] IBHCommand pICommand);
		
		public virtual extern void Disconnect();
		
		public virtual extern void OnPositionChanged(int Position);
		
		public virtual extern void OnLengthChanged(int Length);
		
		public virtual extern void OnStateChanged(
			int Length,
			int Position,
			uint Volume,
			[ComAliasName("TalraLio.Interop2.RecordingState")] RecordingState VORState);
	}

	#endregion
}
