/*
 * Copies Marshal.SizeOf(T) bytes, starting at position, into unmanaged memory and marshals them
 * into a T. The memory is freed even if marshalling throws.
 */
using System;
using System.Runtime.InteropServices;

namespace TalraLio.Client.API.Services.Providers
{
    /// <summary>
    /// Reads a sequential-layout struct (such as <see cref="FileHeader"/>) from its raw marshalled bytes.
    /// </summary>
    internal static class StructSerializer
    {
        public static T RawDeserialize<T>(byte[] rawData, int position) where T : struct
        {
            int size = Marshal.SizeOf(typeof(T));
            // The input is rejected when it is null, when the position is negative or when too few
            // bytes remain. For example, a 16-byte struct read from position 10 needs a Length of
            // at least 26.
            if (rawData == null || position < 0 || rawData.Length - position < size)
            {
                throw new ArgumentException($"Need {size} bytes from position {position} to read {typeof(T).Name}.", nameof(rawData));
            }

            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.Copy(rawData, position, buffer, size);
                return (T)Marshal.PtrToStructure(buffer, typeof(T));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }
    }
}
