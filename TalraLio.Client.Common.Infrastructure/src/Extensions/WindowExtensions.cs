using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace TalraLio.Client.Common.Infrastructure.Extensions
{
    /// <summary>
    /// Provides extension method(s) for the <see cref="Window"/> class.
    /// </summary>
    /// <remarks>
    /// The extension method described in this static class provide access to the native
    /// methods required to mTime-enable the applicaiton.
    /// </remarks>
    [ExcludeFromCodeCoverage] //Difficult to test extern calls
    public static class WindowExtensions
    {
        /// <summary>
        /// Sets the parent of a window that doesn't have an associated window handle.
        /// </summary>
        /// <param name="hWndChild">The handle of the window that is going to be the child.</param>
        /// <param name="hWndNewParent">The handle to the new parent window.</param>
        /// <returns>The handle to the previous parent, or NULL in case of errors or if there isn't any.</returns>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        
        /// <summary>
        /// The handle is fetched before this check, so a window that has not been shown yet has a
        /// zero handle.
        /// </summary>
        public static void SetParent(this Window win, IntPtr parentWindowPtr)
        {
            IntPtr hWnd = win.GetHandler();

            // A zero parent is ignored rather than passed on, so the call never detaches the
            // window.
            if (parentWindowPtr != IntPtr.Zero)
            {
                // The native result and any last error are ignored, so a failure is silent.
                SetParent(hWnd, parentWindowPtr);
            }
        }

        /// <summary>
        /// Gets the window handle corresponding to the current window.
        /// </summary>
        /// <param name="window">Short version of current window.</param>
        /// <returns>A window handle.</returns>
        public static IntPtr GetHandler(this Window window)
        {
            // The handle is zero until the window has been shown or its handle has been created.
            var win = new WindowInteropHelper(window);
            return win.Handle;
        }
    }
}
