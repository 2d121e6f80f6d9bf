using System.Runtime.InteropServices;
using TalraLio;

namespace TalraLio.Interop2
{
	// Class BHSoundDeviceClass

	#region BHSoundDeviceClass
	[GuidAttribute("E440CD79-99F4-4302-B68C-DA9611D2C2C5"), CoClass(typeof(BHSoundDeviceClass)), ComImport()]
	public interface BHSoundDevice : IBHSoundData
	{
	}

	/// <summary>
	/// This uses the same GUID as the BHSoundDevice interface, which names this class through
	/// CoClass, so creating that interface creates this class.
	/// </summary>
	[GuidAttribute("E440CD79-99F4-4302-B68C-DA9611D2C2C5"), ComImport(), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class BHSoundDeviceClass : IBHSoundData, BHSoundDevice
	{
		// Methods
		public virtual extern void RegisterEventHandler(
			[MarshalAs(UnmanagedType.Interface)] ConversionFilter pIEvents);

		public virtual extern void UnregisterEventHandler();

		/// <summary>
		/// The buffer goes as a byte array that the native side fills, and pLength carries the buffer
		/// size in and the amount used out, so it has to be set before the call.
		/// </summary>
		public virtual extern void GetData(
			[In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] pBuffer,
			[In, Out] ref int pLength,
			[In, Out] ref double pTime);

		/// <summary>
		/// pLength goes in and is returned, so read it back after the call instead of assuming all
		/// the data was taken.
		/// </summary>
		public virtual extern void PutData(
			[In, MarshalAs(UnmanagedType.LPArray)] byte[] pBuffer,
			[In, Out] ref int pLength);

		/// <summary>
		/// Length tells the native side how many bytes it may write starting at pWaveformatEx, so
		/// it must not be larger than the caller's storage.
		/// </summary>
		public virtual extern void GetWaveformatEx(ref byte pWaveformatEx, int Length);

		public virtual extern void GetReadyBuffersTime(out double pLength);


	}

	#endregion
}
