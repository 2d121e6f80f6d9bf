using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace TalraLio.Client.Shell.Helper
{
    /// <summary>
    /// Flashes a window's taskbar button (user32 FlashWindowEx) until it is stopped: the shell highlights the taskbar
    /// for a desktop notification and stops when it is activated.
    /// </summary>
    public static class WindowFlashExtensions
    {
        private const uint FLASHW_STOP = 0;
        private const uint FLASHW_ALL = 3;

        [StructLayout(LayoutKind.Sequential)]
        private struct FLASHWINFO
        {
            public uint cbSize;
            public IntPtr hwnd;
            public uint dwFlags;
            public uint uCount;
            public uint dwTimeout;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        /// <summary>Flashes the caption and taskbar button <paramref name="count"/> times.</summary>
        public static bool FlashWindow(this Window window, uint count)
        {
            return Flash(window, FLASHW_ALL, count);
        }

        public static bool StopFlashingWindow(this Window window)
        {
            return Flash(window, FLASHW_STOP, 0);
        }

        private static bool Flash(Window window, uint flags, uint count)
        {
            var handle = new WindowInteropHelper(window).Handle;
            if (handle == IntPtr.Zero)
            {
                return false;
            }

            var info = new FLASHWINFO
            {
                hwnd = handle,
                dwFlags = flags,
                uCount = count,
                dwTimeout = 0
            };
            info.cbSize = (uint)Marshal.SizeOf(info);
            return FlashWindowEx(ref info);
        }
    }
}
