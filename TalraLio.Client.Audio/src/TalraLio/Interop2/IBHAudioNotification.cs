/*
 * Declares the COM interface through which a window handle is registered for audio notifications
 * and later unregistered, with handles passed as 32-bit unsigned values.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2
{
    [ComImport, Guid("29BE15E5-4203-4FA5-8FB2-6D560F842D2A"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface IBHAudioNotification
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RegisterNotificationWindow([In] uint hwnd);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UnregisterNotificationWindow([In] uint hwnd);
    }
}
