/*
 * Sequential, 4-byte-packed layout of a remotable Windows handle: a context value followed by a
 * union whose hInproc and hRemote share offset 0.
 */
using System;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _RemotableHandle
    {
        // Public Fields
        public Int32 fContext;

        public __MIDL_IWinTypes_0009 u;

    }

    [StructLayout(LayoutKind.Explicit, Pack = 4)]
    public struct __MIDL_IWinTypes_0009
    {
        [FieldOffset(0)]
        public Int32 hInproc;

        [FieldOffset(0)]
        public Int32 hRemote;
    }
}
