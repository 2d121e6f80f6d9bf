/*
 * Declares a second creatable COM class for IBHSoundDeviceConfiguration, with methods that match
 * BHSoundDeviceManagerClass exactly and only a different GUID, so code typed against the interface
 * can use either object.
 */
using System.Runtime.InteropServices;
using TalraLio;

namespace TalraLio.Interop2
{
	// Class BHTerminalConfigurationClass

	#region BHTerminalConfigurationClass
	[GuidAttribute("06D48960-FD4D-4FB9-9B04-D0B6FDDE587D"), CoClass(typeof(BHTerminalConfigurationClass)), ComImport()]
	public interface BHTerminalConfiguration : IBHSoundDeviceConfiguration
	{
	}

	[GuidAttribute("06D48960-FD4D-4FB9-9B04-D0B6FDDE587D"), ComImport(), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
	public class BHTerminalConfigurationClass : IBHSoundDeviceConfiguration, BHTerminalConfiguration
	{
		// Methods
		public virtual extern void SetConfiguration2(
			[In] [Out] [ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);

		public virtual extern void GetConfiguration2(
			[In] [Out] [ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);

		public virtual extern void OnConfigChanged2(int NotifyMsg, int Value);

		/// <summary>
		/// ReleaseDevices takes and returns nothing, so a failure can surface only as a COM
		/// exception thrown from the call.
		/// </summary>
		public virtual extern void ReleaseDevices();
	}

	#endregion
}
