/*
 * Declares a creatable COM class that is both a data endpoint and an event sink. As IBHSoundData
 * it offers the same GetData, PutData and format calls as BHSoundDeviceClass, and as
 * IBHSoundEvents it is connected to an IBHSoundData source through StreamConnect and receives
 * OnDataReady and OnEndOfStream calls.
 */
using System.Runtime.InteropServices;
using TalraLio;

namespace TalraLio.Interop2
{
	// Class ConversionFilterClass

	#region ConversionFilterClass
	[GuidAttribute("4FF71EE1-8CFD-4610-B2DF-A5A4ACC66A4F"), CoClass(typeof(ConversionFilterClass)), ComImport()]
	public interface ConversionFilter : IBHSoundEvents, IBHSoundData
	{
	}

	[GuidAttribute("4FF71EE1-8CFD-4610-B2DF-A5A4ACC66A4F"), ComImport(), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class ConversionFilterClass : IBHSoundEvents, ConversionFilter, IBHSoundData
	{
		// Methods
		public virtual extern void StreamConnect(
			[MarshalAs(UnmanagedType.Interface)] IBHSoundData pIData);
		
		public virtual extern void StreamDisconnect();
		
		public virtual extern void OnDataReady();
		
		public virtual extern void OnEndOfStream();
		
		/// <summary>
		/// RegisterEventHandler takes a ConversionFilter, so one filter can be registered as
		/// another's handler.
		/// </summary>
		public virtual extern void RegisterEventHandler(
			[MarshalAs(UnmanagedType.Interface)] ConversionFilter pIEvents);
		
		public virtual extern void UnregisterEventHandler();
		
		public virtual extern void GetData(
			[In, Out, MarshalAs(UnmanagedType.LPArray)] byte[] pBuffer,
			[In, Out] ref int pLength,
			[In, Out] ref double pTime);
		
		public virtual extern void PutData(
			[In, MarshalAs(UnmanagedType.LPArray)] byte[] pBuffer,
			[In, Out] ref int pLength);
		
		/// <summary>
		/// Only the address of pWaveformatEx crosses to the native side, so Length alone gives the
		/// size of the space after it.
		/// </summary>
		public virtual extern void GetWaveformatEx(ref byte pWaveformatEx, int Length);
		
		public virtual extern void GetReadyBuffersTime(out double pLength);
	}

	#endregion
}
