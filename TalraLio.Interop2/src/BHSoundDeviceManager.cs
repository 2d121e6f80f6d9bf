/*
 * Exposes a creatable COM object implementing IBHSoundDeviceConfiguration. The interface carries
 * CoClass(BHSoundDeviceManagerClass), so new BHSoundDeviceManager() creates the class through its
 * GUID.
 */
using System.Runtime.InteropServices;
using TalraLio;

namespace TalraLio.Interop2
{
	// Class BHSoundDeviceManagerClass

	#region BHSoundDeviceManagerClass
	[GuidAttribute("D877374E-77B2-477B-98B0-1D130348B890"), CoClass(typeof(BHSoundDeviceManagerClass)), ComImport()]
	public interface BHSoundDeviceManager : IBHSoundDeviceConfiguration
	{
	}

	[GuidAttribute("D877374E-77B2-477B-98B0-1D130348B890"), ComImport(), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class BHSoundDeviceManagerClass : IBHSoundDeviceConfiguration, BHSoundDeviceManager
	{
		// Methods
		public virtual extern void SetConfiguration2(
			[In] [Out] [ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);

		/// <summary>
		/// Both configuration calls pass the whole struct by reference, so its BSTR fields are
		/// marshalled to the native side and back, replacing the caller's strings with the returned
		/// ones.
		/// </summary>
		public virtual extern void GetConfiguration2(
			[In] [Out] [ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);

		public virtual extern void OnConfigChanged2(int NotifyMsg, int Value);

		public virtual extern void ReleaseDevices();
	}

	#endregion
}
