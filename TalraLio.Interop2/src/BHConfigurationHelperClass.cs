/*
 * Declares a COM-creatable configuration-helper class whose extern methods are forwarded to the
 * COM object through four interfaces. Configuration is read and written as a CONFIGURATION_DATA
 * struct, and hardware configuration and interactive property updates come through a second
 * interface. Further members take a configuration object, report the comms configuration type, and
 * register or unregister a notification window.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2;
/// <summary>
/// COM coclass BHConfigurationHelperClass.
/// </summary>
[ComImport]
[ClassInterface(ClassInterfaceType.None)]
[Guid("5095F168-1C76-4D3C-A710-A0FF9403AC5A")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
public class BHConfigurationHelperClass : IBHConfigurationHelper2, BHConfigurationHelper, IBHConfigurationHelper3, IBHAudioNotification
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743808)]
    public virtual extern void GetConfiguration([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);

    /// <summary>
    /// [In] without [Out] marshals the struct one way only, unlike the getters above; the overload
    /// below takes an IBHConfiguration object instead, and the argument's type decides which one is
    /// called.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743809)]
    public virtual extern void SetConfiguration([In, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610809344)]
    public virtual extern void GetHardwareConfiguration([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610809345)]
    public virtual extern void InteractiveUpdate([In] uint Property, [In] Int32 Value);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void SetConfiguration([MarshalAs(UnmanagedType.Interface), In] TalraLio.Interop2.IBHConfiguration configuration);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void GetCommsConfigurationType(out Int32 commsType);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void RegisterNotificationWindow([In] uint hwnd);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void UnregisterNotificationWindow([In] uint hwnd);

}
