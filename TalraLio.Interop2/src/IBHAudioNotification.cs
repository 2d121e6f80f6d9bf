/*
 * Declares an IUnknown-based interface for registering and unregistering a notification window.
 */
using System.Runtime.InteropServices;
using TalraLio;

namespace TalraLio.Interop2
{

	// Interface IBHAudioNotification

	[Guid("29BE15E5-4203-4FA5-8FB2-6D560F842D2A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport()]
	public interface IBHAudioNotification
	{
        /// <summary>
        /// Calls bind to vtable slots in declaration order, so reordering these methods breaks
        /// them.
        /// </summary>
        void RegisterNotificationWindow([In()]uint hwnd);
        void UnregisterNotificationWindow([In()]uint hwnd);
	}
}
