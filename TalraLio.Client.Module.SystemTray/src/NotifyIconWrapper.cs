/*
 * Wraps a WinForms NotifyIcon behind INotifyIconWrapper so the tray icon's picture, tooltip,
 * visibility, context-menu items and double-click can be driven through an interface. Most members
 * pass straight through to the wrapped icon. The Text setter has three cases: short text uses the
 * public setter, text up to 127 characters is written by reflection, and anything longer throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalraLio.Client.Module.SystemTray
{
    public class NotifyIconWrapper : INotifyIconWrapper
    {
        /// <summary>
        /// Created hidden with its own Container and empty context menus; AddMenuItem appends to
        /// the ContextMenu, not the ContextMenuStrip.
        /// </summary>
        private readonly NotifyIcon _notifyIcon;

        public NotifyIconWrapper()
        {
            _notifyIcon = new NotifyIcon(new Container())
            {
                ContextMenu = new ContextMenu(),
                ContextMenuStrip = new ContextMenuStrip(),
                Visible = false
            };
			// Re-raises the native double-click through this wrapper's DoubleClick event, so
			// subscribers never touch the NotifyIcon itself.
			_notifyIcon.DoubleClick += NotifyIcon_DoubleClick;
        }

        #region INotifyIconWrapper Members

        public Icon Icon { get => _notifyIcon.Icon; set => _notifyIcon.Icon = value; }

        public string Text
        {
            get => _notifyIcon.Text;
            set
            {
                // Example: a 40-character tooltip takes the public setter, a 100-character one
                // takes the reflection branch, and a 128-character one reaches the throw.
                if (value.Length < 63)
                {
                    _notifyIcon.Text = value;
                }
                else if (value.Length < 128)
                {
                    var notifyIconType = typeof(NotifyIcon);
                    // Writes the private "text" field directly instead of using the public setter;
                    // if the field is not found, ?. skips the write and the tooltip stays
                    // unchanged.
                    var textField = notifyIconType.GetField("text",
                                                            System.Reflection.BindingFlags.NonPublic |
                                                            System.Reflection.BindingFlags.NonPublic |
                                                            System.Reflection.BindingFlags.Instance);
                    textField?.SetValue(_notifyIcon, value);
                    var addedField = notifyIconType.GetField("added",
                                                            System.Reflection.BindingFlags.NonPublic |
                                                            System.Reflection.BindingFlags.NonPublic |
                                                            System.Reflection.BindingFlags.Instance);
                    // UpdateIcon(true) is invoked only when the private "added" flag is true,
                    // which pushes the new tooltip to an icon already in the tray; otherwise only
                    // the field changes.
                    if(addedField != null && (bool)addedField.GetValue(_notifyIcon))
                    {
                        var updateMethod = notifyIconType.GetMethod("UpdateIcon",
                                                                System.Reflection.BindingFlags.NonPublic |
                                                                System.Reflection.BindingFlags.NonPublic |
                                                                System.Reflection.BindingFlags.Instance);
                        updateMethod.Invoke(_notifyIcon, new object[] { true });
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Text limited to 127 characters");
                }
            }
        }

        public bool Visible { get => _notifyIcon.Visible; set => _notifyIcon.Visible = value; }

		public void AddMenuItem(string caption, EventHandler eventHandler)
		{
			// A null or empty caption is rejected before any menu item is created.
			if (String.IsNullOrEmpty(caption))
			{
				throw new ArgumentException("caption");
			}
			if (eventHandler == null)
			{
				throw new ArgumentNullException("eventHandler");
			}
			// Items show in the order they were added.
			_notifyIcon.ContextMenu.MenuItems.Add(new MenuItem(caption, eventHandler));
		}

		public event EventHandler DoubleClick;

		#endregion

		/// <summary>
		/// Passes the NotifyIcon on as sender, and does nothing when there are no subscribers.
		/// </summary>
		private void NotifyIcon_DoubleClick(object sender, EventArgs e) => DoubleClick?.Invoke(sender, e);
	}
}
