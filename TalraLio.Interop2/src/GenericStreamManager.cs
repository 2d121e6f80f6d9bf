/*
 * Declares a creatable COM class that combines stream management, command handling, configuration,
 * sound data and an error queue on one object through IRemoteStreamManager and IBHErrors. A caller
 * hands it an IBHCommand through Initialise or Connect and drives it with CommandType values. The
 * caller also reads transport state from it, exchanges CONFIGURATION_DATA with it and pulls error
 * entries through GetMessageCount and PopHead.
 */
using System.Runtime.InteropServices;
using TalraLio;

namespace TalraLio.Interop2
{
	// Class GenericStreamManagerClass

	#region GenericStreamManagerClass
	[GuidAttribute("017305D2-0A5A-48C7-B52B-1E2D3E90CA2F"), CoClass(typeof(GenericStreamManagerClass)), ComImport()]
	public interface GenericStreamManager : IRemoteStreamManager, IBHErrors
	{
	}

	[GuidAttribute("017305D2-0A5A-48C7-B52B-1E2D3E90CA2F"), ComImport(), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class GenericStreamManagerClass : IRemoteStreamManager, GenericStreamManager, IBHErrors
	{
		// Methods
		public virtual extern void Initialise(
			[MarshalAs(UnmanagedType.Interface)] IBHCommand pICommand);

		public virtual extern void Uninitialise();

		public virtual extern void Connect(
			[MarshalAs(UnmanagedType.Interface)] IBHCommand pICommand);

		public virtual extern void Disconnect();

		public virtual extern void PreExportFile();

		/// <summary>
		/// bLocal is an int rather than a bool, so it crosses as a 32-bit value.
		/// </summary>
		public virtual extern void DoCommand(
			[ComAliasName("TalraLio.Interop2.CommandType")] CommandType command, int bLocal);

		public virtual extern void ProcessCommand(
			[ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);

		/// <summary>
		/// All four parameters are ref rather than out, so C# requires each one to be assigned
		/// before the call, and the native values replace them on return.
		/// </summary>
		public virtual extern void GetState(ref int pLength, ref int pPosition, ref int pVolume,
			[ComAliasName("TalraLio.Interop2.RecordingState")] ref RecordingState pVORState);

		public virtual extern void GetLength(ref int pLength);

		public virtual extern void GetPosition(ref int pPosition);

		public virtual extern void SetPosition(int Position);

		public virtual extern void OnConfigChanged(int NotifyMsg, int Value);

		/// <summary>
		/// A ref struct without In or Out attributes still marshals both ways, so its BSTR fields
		/// are sent and then returned.
		/// </summary>
		public virtual extern void GetConfiguration(
		[ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);

		public virtual extern void SetConfiguration(
		[ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);

		/// <summary>
		/// currentDeviceID is passed by value as a BSTR, so only the struct can carry results back.
		/// </summary>
		public virtual extern void GetControlDeviceSpecificInfo(
		[ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration,
		[MarshalAs(UnmanagedType.BStr)] string currentDeviceID);

		public virtual extern void ConnectDevice(
		[ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);

		public virtual extern void InitServerType(int Type);

		public virtual extern void RegisterEventHandler(
			[MarshalAs(UnmanagedType.Interface)] ConversionFilter pIEvents);

		public virtual extern void UnregisterEventHandler();

		/// <summary>
		/// Both version numbers return through ref uints, which must be assigned before the call.
		/// </summary>
		public virtual extern void GetRemoteMapperInfo(ref uint pVersion1, ref uint pVersion2);

		/// <summary>
		/// Apart from GetData's buffer, these lack the In/Out attributes that the same methods carry
		/// on the other classes, so the default marshalling applies to them.
		/// </summary>
		public virtual extern void GetData(
			[In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] pBuffer,
			ref int pLength,
			ref double pTime);

		public virtual extern void PutData(
			[MarshalAs(UnmanagedType.LPArray)] byte[] pBuffer,
			ref int pLength);

		public virtual extern void GetWaveformatEx(ref byte pWaveformatEx, int Length);

		public virtual extern void StreamConnect([MarshalAs(UnmanagedType.Interface)] IBHSoundData pIData);

		public virtual extern void StreamDisconnect();

		public virtual extern void OnDataReady();

		public virtual extern void OnEndOfStream();

		public virtual extern void GetMessageCount(ref int pCount);

		/// <summary>
		/// The three strings travel as BSTRs in both directions, so whatever the caller stored in
		/// them is sent as well before being replaced.
		/// </summary>
		public virtual extern void PopHead(
			[MarshalAs(UnmanagedType.BStr)] ref string pDate, 
			[MarshalAs(UnmanagedType.BStr)] ref string pFile, 
			ref int pLine,
			[MarshalAs(UnmanagedType.BStr)] ref string pMessage, 
			ref int pDisplayMsgBox);

	}

	#endregion
}
