/*
 * Win32 interop for network paths: PathIsNetworkPath is exposed directly, and
 * TranslateFilePathToUNC asks WNetGetUniversalName for the UNC form of a local path, returning
 * null on any failure.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    [ExcludeFromCodeCoverage]
    public static class NativePathMethods
    {
        [DllImport("shlwapi.dll")]
        public static extern bool PathIsNetworkPath(string Path);

        [DllImport("mpr.dll")]
        private static extern int WNetGetUniversalName(string lpLocalPath, int dwInfoLevel, IntPtr lpBuffer, ref int lpBufferSize);

        /// <summary>
        /// maxLen is the buffer size in bytes, passed by reference so the API can report the size
        /// it needs.
        /// </summary>
        public static string TranslateFilePathToUNC(string localPath, int maxLen = 2000)
        {
            IntPtr lpBuffer;

            try
            {
                // Unmanaged buffer; from the try block below onward, the finally frees it on every
                // path.
                lpBuffer = Marshal.AllocHGlobal(maxLen);
            }
            catch (OutOfMemoryException)
            {
                return null;
            }

            try
            {
                // Info level 1 asks for a structure whose first field points at the universal name
                // string, which the API stores inside the same buffer.
                if (WNetGetUniversalName(localPath, 1, lpBuffer, ref maxLen) != 0)
                {
                    // Call not successful
                    return null;
                }

                // Reads that pointer and then the string it points to, which must happen before
                // the finally frees the buffer; default marshalling calls the ANSI form of the
                // API, so the string is read as ANSI.
                return Marshal.PtrToStringAnsi(Marshal.ReadIntPtr(lpBuffer));
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                Marshal.FreeHGlobal(lpBuffer);
            }
        }
    }
}
