/*
 * Declares a COM-creatable configuration-control class whose extern methods are forwarded to the
 * COM object. Initialise takes a parent window, and the systray control can be shown and hidden.
 * Property pages are counted and then created by index under a sheet window, and configuration is
 * saved or refreshed through a CONFIGURATION_DATA struct passed by reference.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2;
/// <summary>
/// COM coclass BHConfigurationControlClass.
/// </summary>
[ComImport]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[Guid("32C1F8FA-E532-4E87-A08C-772C7DC679BA")]
public class BHConfigurationControlClass : IBHConfigurationControl, BHConfigurationControl
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void Initialise([ComAliasName("TalraLio.Interop2.wireHWND")] ref _RemotableHandle hwndParent);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void ShowSystrayControl();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void HideSystrayControl();

    /// <summary>
    /// pCount is ref rather than out, so it must be definitely assigned before the call.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void GetPropertySheetPageCount(ref Int32 pCount);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void CreatePropertyPage(Int32 Index, [ComAliasName("TalraLio.Interop2.wireHWND")] ref _RemotableHandle hwndSheet);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void SaveConfiguration();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void RefreshInputDeviceInformation([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);

    /// <summary>
    /// Same signature as the method of that name on BHConfigurationClass.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void GetControlDeviceSpecificInfo([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration, [MarshalAs(UnmanagedType.BStr)] string currentDeviceID);

}
