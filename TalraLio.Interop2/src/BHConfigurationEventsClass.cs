/*
 * Declares a COM-creatable configuration-events class, exposed through three interfaces, whose
 * three extern methods initialise, uninitialise and pass on a property and value update, each
 * forwarded to the COM object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2;
/// <summary>
/// COM coclass BHConfigurationEventsClass.
/// </summary>
[ComImport]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[ClassInterface(ClassInterfaceType.None)]
[Guid("69E39B05-479F-403A-AB05-816829ED730A")]
public class BHConfigurationEventsClass : IBHConfigurationEvents2, BHConfigurationEvents, IBHConfigurationEvents
{
    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void Initialise();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void Uninitialise();

    [MethodImpl(MethodImplOptions.InternalCall)]
    public virtual extern void InteractiveUpdate(uint Property, Int32 Value);

}
