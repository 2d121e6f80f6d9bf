/*
 * Declares a creatable COM class implementing IBHCommandEvents. It receives button and command
 * notifications as CommandType values, is attached to an IBHCommand through Connect and detached
 * with Disconnect, and is sent position, length and state updates.
 */
using System.Runtime.InteropServices;
using TalraLio;

namespace TalraLio.Interop2
{
	// Class CGameportFPDriverClass

	#region CGameportFPDriverClass
	[GuidAttribute("44913682-E633-4A35-8EF6-4624DD16839C"), CoClass(typeof(CGameportFPDriverClass)), ComImport()]
	public interface CGameportFPDriver : IBHCommandEvents
	{
	}

	[GuidAttribute("44913682-E633-4A35-8EF6-4624DD16839C"), ComImport(), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class CGameportFPDriverClass : IBHCommandEvents, CGameportFPDriver
	{
		// Methods
		public virtual extern void OnButtonUp(
			[ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);

		/// <summary>
		/// CommandType is int-based, so each command crosses as a 32-bit integer, and values the
		/// enum does not name still pass through.
		/// </summary>
		public virtual extern void OnButtonDown(
			[ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);

		public virtual extern void OnCommand(
			[ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);

		public virtual extern void Connect(
			[MarshalAs(UnmanagedType.Interface)] IBHCommand pICommand);

		public virtual extern void Disconnect();

		public virtual extern void OnPositionChanged(int Position);

		public virtual extern void OnLengthChanged(int Length);

		/// <summary>
		/// Volume arrives here as a uint, while GenericStreamManagerClass.GetState returns volume
		/// as an int.
		/// </summary>
		public virtual extern void OnStateChanged(
			int Length,
			int Position,
			uint Volume,
			[ComAliasName("TalraLio.Interop2.RecordingState")] RecordingState VORState);
	}

	#endregion
}
