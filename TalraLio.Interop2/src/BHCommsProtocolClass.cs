/*
 * Declares a COM-creatable protocol class whose two extern methods are forwarded to the COM
 * object: one reports whether this is a configuration client, the other creates a comms object by
 * ProgID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2;
/// <summary>
/// COM coclass BHCommsProtocolClass.
/// </summary>
[ComImport]
[Guid("8475C23E-1F19-481F-A78C-93DF5B298E91")]
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
public class BHCommsProtocolClass : IBHCommsProtocol, BHCommsProtocol
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void IsConfigurationClient(out int pIsConfigClient);

    /// <summary>
    /// The result is typed as object, so callers must cast it to the interface they requested
    /// through riid.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void CreateInstanceBHComms([MarshalAs(UnmanagedType.BStr)] string progId, Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object pInstance);

}
