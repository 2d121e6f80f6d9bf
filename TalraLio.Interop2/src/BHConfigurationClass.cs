/*
 * Declares a COM-creatable configuration class whose extern methods are forwarded to the COM
 * object. Configuration moves in and out through a CONFIGURATION_DATA struct passed by reference.
 * A configuration dialog is created under a parent window, shown, synchronised with UpdateData and
 * destroyed, and version and device-specific information are read through out and by-reference
 * parameters.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2;
/// <summary>
/// COM coclass BHConfigurationClass.
/// </summary>
[ComImport]
[Guid("0875C2A8-AE70-4C03-B284-3E8EF5E7D8B8")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
public class BHConfigurationClass : IBHConfiguration, BHConfiguration
{
    /// <summary>
    /// [In, Out] on the ref struct means it is marshalled to the COM side and copied back
    /// afterwards, so changes made there are visible to the caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void SetConfiguration([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void GetConfiguration([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnConfigChanged(Int32 NotifyMsg, Int32 Value);

    /// <summary>
    /// The parent window is passed as a by-reference _RemotableHandle rather than an IntPtr, while
    /// Bounds is passed by value.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void CreateConfigDialog([ComAliasName("TalraLio.Interop2.wireHWND")] ref _RemotableHandle hwndParent, tagRECT Bounds);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void DestroyConfigDialog();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ShowWindow(Int32 nCmdShow);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void UpdateData(Int32 bSave);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void GetVersionInfo(out uint pVersion1, out uint pVersion2);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void GetControlDeviceSpecificInfo([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration, [MarshalAs(UnmanagedType.BStr)] string currentDeviceID);

}
