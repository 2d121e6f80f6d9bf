/*
 * COM interop definitions for a native recorder launcher and the callback it calls to open the
 * recorder. Both interfaces are IUnknown-based, so calls bind through vtable slots in declaration
 * order rather than through DispId. Reordering or inserting methods would misroute the calls.
 */
using System.Runtime.InteropServices;

namespace TalraLio.Interop2.BHRecorderLauncher;

[ComImport]
[Guid("AD8DD7D6-8D2A-4B89-A590-FBB73884160E")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IBHRecorderLauncherCallback
{
    [DispId(1)]
    void OpenRecorder();
}

[ComImport]
[Guid("CA6701E8-D95D-40F2-AFFA-CD9C14CC59E6")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IBHRecorderLauncher
{
    [DispId(1)]
    void Initialise([MarshalAs(UnmanagedType.Interface)] IBHRecorderLauncherCallback pIBHRecorderLauncherCallback);


    [DispId(2)]
    void Uninitialise();


    [DispId(3)]
    void UpdateConfiguration();


    [DispId(4)]
    void Start();


    [DispId(5)]
    void Stop();
}
