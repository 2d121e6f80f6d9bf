/*
 * Creates a WinForms UserControl of the given type and attaches its native window to a parent
 * handle through the Win32 SetParent call. It then sizes the control to a native rectangle.
 * CreateDialogOnParentHandle runs these steps in order and returns the control hidden, so showing
 * it is left to the caller.
 */
using System;
using System.Runtime.InteropServices;
using TalraLio.Interop2;
using System.Drawing;
using System.Windows.Forms;

namespace TalraLio.GalveVex
{
    public class ConfigDialogHelper
    {
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        public static unsafe IntPtr GetParentAsHandle(ref _RemotableHandle hwndParent)
        {
            IntPtr handle;
            fixed (_RemotableHandle* pointer = &hwndParent)
            {
                handle = (IntPtr)(void*)pointer;
            }
            return handle;
        }

        public static IntPtr SetParentWindow(IntPtr child, IntPtr parent)
        {
            return SetParent(child, parent);
        }

        public static T CreateDialogOnParentHandle<T>(ref _RemotableHandle hwndParent, tagRECT bounds) 
            where T : System.Windows.Forms.UserControl
        {
            T configDialog = Activator.CreateInstance<T>();
            var parentHandle = GetParentAsHandle(ref hwndParent);
            configDialog.Visible = false;
            // Reading Handle creates the control's window if it does not exist yet, so there is a
            // window to reparent.
            SetParentWindow(configDialog.Handle, parentHandle);
            // Converts edge coordinates to a size: left 10, top 20, right 110, bottom 70 gives a
            // 100 by 50 control at (10, 20).
            configDialog.Bounds = new Rectangle(bounds.left, bounds.top, bounds.right - bounds.left, bounds.bottom - bounds.top);
            return configDialog;
        }
    }
}
