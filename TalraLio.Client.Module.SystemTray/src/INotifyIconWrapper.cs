/*
 * Abstracts a tray notification icon, with its image, text, visibility, a double-click event, and
 * menu items each bound to a handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalraLio.Client.Module.SystemTray
{
    public interface INotifyIconWrapper
    {
        Icon Icon { get; set; }
        string Text { get; set; }
        bool Visible { get; set; }
        event EventHandler DoubleClick;

        void AddMenuItem(string caption, EventHandler eventHandler);
    }
}
