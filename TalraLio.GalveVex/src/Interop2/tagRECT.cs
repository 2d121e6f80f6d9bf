/*
 * Native rectangle as four edge coordinates; width is right minus left, and height is bottom minus
 * top.
 */
using System;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct tagRECT
    {
        public Int32 left;

        public Int32 top;

        public Int32 right;

        public Int32 bottom;
    }
}
