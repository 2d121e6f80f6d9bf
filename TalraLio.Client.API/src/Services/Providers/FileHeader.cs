/*
 * Fixed 60-byte sequential header: 8 bytes TestHeader, a 4-byte int Version, then three 16-byte
 * arrays, which gives 8 + 4 + 16 + 16 + 16 = 60.
 */
using System;
using System.Runtime.InteropServices;

namespace TalraLio.Client.API.Services.Providers
{
    [StructLayout(LayoutKind.Sequential, Size = 60)]
    public struct FileHeader
    {
        /// <summary>
        /// SizeConst fixes each array's marshalled length, and reordering the fields would shift
        /// every later offset.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public Byte[] TestHeader;
        public int Version;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] TestPhraseSalt;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] TestPhrase;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] DataSalt;
    }
}
