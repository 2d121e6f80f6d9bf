/*
 * Declares a COM-creatable class, identified by the GUID in its attributes, whose bodiless extern
 * methods the runtime forwards to the COM object it wraps. It combines the command-event callbacks
 * (button up, button down, command) with the driver calls: Connect, Disconnect and the position,
 * length and state notifications. With the class interface suppressed, members are reached through
 * the implemented interfaces or the class itself.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2;
/// <summary>
/// COM coclass ASCMCIDriverClass.
/// </summary>
[ComImport]
[ClassInterface(ClassInterfaceType.None)]
[Guid("C0E41100-86A3-461B-99CC-65C6C9A34088")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
public class ASCMCIDriverClass : IBHCommandEvents, ASCMCIDriver
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnButtonUp([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnButtonDown([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void Connect([MarshalAs(UnmanagedType.Interface)] IBHCommand pICommand);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void Disconnect();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnPositionChanged(Int32 Position);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnLengthChanged(Int32 Length);

    /// <summary>
    /// Length and Position are signed while Volume is unsigned; keep this order and these types in
    /// step with the COM signature.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void OnStateChanged(Int32 Length, Int32 Position, UInt32 Volume, [ComAliasName("TalraLio.Interop2.RecordingState")] RecordingState VORState);

}
