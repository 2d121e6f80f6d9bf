/*
 * Declares a COM-creatable error-handler class whose two extern methods are forwarded to the COM
 * object: one registers an IBHErrorHandler, the other passes a message string and an integer level
 * for display.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2;
/// <summary>
/// COM coclass BHErrorHandlerClass.
/// </summary>
[ComImport]
[Guid("5B329D77-238A-4024-8182-38DF58E16E34")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
public class BHErrorHandlerClass : IBHErrorConfiguration, BHErrorHandler, IBHErrorHandler
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void RegisterErrorHandler([MarshalAs(UnmanagedType.Interface), In] TalraLio.Interop2.IBHErrorHandler pErrorHandler);

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void DisplayError([MarshalAs(UnmanagedType.BStr), In] string message, [In] Int32 level);

}
